using UnityEngine;

/// <summary>
/// The match controller on the MainScene camera. It keeps the score state, indexed by player number
/// minus one and, for teams, by MatchSettings.teams (0 mages, 1 rogues).
/// </summary>
public class MainScript : MonoBehaviour {
	//possession of the tome or fig; playerWithPossession is 1-based
	public bool isPossessed;
	public int playerWithPossession;

	//scores
	public int[] playerKills;
	public int[] playerDeaths;
	public int[] teamKills;
	public float[] playerTomeScores;
	public float[] teamTomeScores;
	public float[] tomeStreakMarkers;
	public int[] currentStreaks;
	public int[] greatestStreaks;

	void Start () {
		int slots = MatchSettings.players.Length;
		playerKills = new int[slots];
		playerDeaths = new int[slots];
		teamKills = new int[2];
		playerTomeScores = new float[slots];
		teamTomeScores = new float[2];
		tomeStreakMarkers = new float[slots];
		currentStreaks = new int[slots];
		greatestStreaks = new int[slots];
	}

	//sent by PlayerScript when a projectile kills a player
	private void registerPlayerDeath(DeathPackage deathPackage) {
		int killer = deathPackage.PlayerWhoKilled - 1;
		int victim = deathPackage.PlayerWhoDied - 1;

		playerDeaths[victim]++;
		playerKills[killer]++;
		if (MatchSettings.isTeams && MatchSettings.teams[killer] != MatchSettings.teams[victim]) {
			teamKills[MatchSettings.teams[killer]]++;
		}

		//kill streaks count kills only in Classic and Survivor; the tome modes count seconds held
		if (MatchSettings.gameMode == 0 || MatchSettings.gameMode == 2) {
			currentStreaks[killer]++;
			if (currentStreaks[killer] > greatestStreaks[killer]) {
				greatestStreaks[killer] = currentStreaks[killer];
			}
			currentStreaks[victim] = 0;
		}

		foreach (ScoreScript score in FindObjectsOfType<ScoreScript>()) {
			score.SendMessage("updateScore");
		}
	}
}
