using UnityEngine;
using InControl;

/// <summary>
/// The match controller on the MainScene camera: it brings the players in, counts down, starts the
/// clock, the power-ups and the tome, brings dead players back, pauses, and ends the match as the
/// mode's rules say. It keeps the score state, indexed by player number minus one and, for teams, by
/// MatchSettings.teams (0 mages, 1 rogues).
/// </summary>
public class MainScript : MonoBehaviour {
	private const int COUNTDOWN_LENGTH = 4; //3, 2, 1, go
	private const float RESPAWN_DELAY = 2f;
	private const float POWER_UP_DELAY = 5f;

	//editor public
	public GameObject countdown;
	public GameObject ui;
	public GameObject pauseMenu;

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

	private SoundManager sm;
	private ORTimer mainTimer;
	private bool isStarted;
	private bool isOver;
	private float powerUpTimer = POWER_UP_DELAY;
	private float[] respawnTimers;

	void Start () {
		Time.timeScale = 1;
		StaticStorage.isPaused = false;

		int slots = MatchSettings.players.Length;
		playerKills = new int[slots];
		playerDeaths = new int[slots];
		teamKills = new int[2];
		playerTomeScores = new float[slots];
		teamTomeScores = new float[2];
		tomeStreakMarkers = new float[slots];
		currentStreaks = new int[slots];
		greatestStreaks = new int[slots];
		respawnTimers = new float[slots];

		//map ambience, as loud as the pause menu sets it: effects volume, quieter on map 1; not on
		//the countdown's channel 0 or the music's channel 15, which are stopped for their own clips
		sm = SoundManager.GetSingleton();
		float ambienceVolume = MatchSettings.mapNumber[0] == 1 ? .05f : 1;
		sm.PlayClip(SoundLibrary.i.ambience[MatchSettings.mapNumber[0]], ~(1 | 1 << 15), true, ambienceVolume * MatchSettings.SFX_VOLUME);

		//players come in from their clouds, but move only after the countdown
		for (int i = 0; i < slots; i++) {
			if (MatchSettings.players[i] != null) {
				SpawnCloudScript.Create(SpawnPointManager.GetRandomSpawnpoint(), mageString(i + 1), i + 1, false);
			}
		}

		ORTimer countdownTimer = ORTimer.Execute(gameObject);
		countdownTimer.count = COUNTDOWN_LENGTH;
		countdownTimer.onTimerCompleteMessage = "onCountdownComplete";
		countdownTimer.StartTimer();
	}

	void Update () {
		if (isOver) {
			return;
		}

		//pause and resume from a joined pad, but not while the controls overlay has the input
		if (!StaticStorage.isControlsMenu) {
			foreach (InputDevice player in MatchSettings.players) {
				if (player != null && player.MenuWasPressed) {
					setPaused(!StaticStorage.isPaused);
					break;
				}
			}
		}

		if (!isStarted) {
			return;
		}

		//the holder of the tome or fig scores; holding it for the whole match length makes 1
		if (isPossessed) {
			int holder = playerWithPossession - 1;
			float gain = Time.deltaTime / ((MatchSettings.ctfMatchLength + 1) * 30f);
			playerTomeScores[holder] += gain;
			if (MatchSettings.isTeams) {
				int team = MatchSettings.teams[holder];
				teamTomeScores[team] += gain;
				if (teamTomeScores[team] >= 1) {
					endMatch(team);
				}
			} else if (playerTomeScores[holder] >= 1) {
				endMatch(holder);
			}
		}

		//a timed match ends with its clock, and the most kills win
		if (MatchSettings.gameMode == 0 && MatchSettings.isTimeLimit && !mainTimer.isRunning) {
			int[] kills = MatchSettings.isTeams ? teamKills : playerKills;
			int leader = 0;
			for (int i = 1; i < kills.Length; i++) {
				if (kills[i] > kills[leader]) {
					leader = i;
				}
			}
			endMatch(leader);
		}

		//bring dead players back after a short delay
		for (int i = 0; i < respawnTimers.Length; i++) {
			if (respawnTimers[i] > 0) {
				respawnTimers[i] -= Time.deltaTime;
				if (respawnTimers[i] <= 0) {
					sm.PlayClip(SoundLibrary.i.respawn, false, 1 * MatchSettings.SFX_VOLUME);
					SpawnCloudScript.Create(SpawnPointManager.GetRandomSpawnpoint(), mageString(i + 1), i + 1, true);
				}
			}
		}

		//one power-up at a time, a while after the last one went
		if (System.Array.IndexOf(MatchSettings.powerUps, true) >= 0 && GameObject.FindGameObjectWithTag("Power Up") == null) {
			powerUpTimer -= Time.deltaTime;
			if (powerUpTimer <= 0) {
				powerUpTimer = POWER_UP_DELAY;
				sm.PlayClip(SoundLibrary.i.powerUpRespawn, false, 1 * MatchSettings.SFX_VOLUME);
				PowerUpScript.Create();
			}
		}
	}

	private void setPaused(bool paused) {
		StaticStorage.isPaused = paused;
		Time.timeScale = paused ? 0 : 1;
		pauseMenu.SetActive(paused);

		//the pause menu silences the music when its cursor leaves the music row
		if (!paused) {
			sm.SetVolume(15, 1 * MatchSettings.MUSIC_VOLUME * MatchSettings.MASTER_VOLUME);
		}
	}

	private string mageString(int playerNum) {
		return MatchSettings.isMageArray[playerNum - 1] ? "m" : "r";
	}

	//the countdown shows 3, 2, 1 and go, one a second
	private void OnTimerTick() {
		countdown.SendMessage("playAnim");
	}

	private void onCountdownComplete() {
		isStarted = true;
		foreach (PlayerScript player in FindObjectsOfType<PlayerScript>()) {
			player.SendMessage("activate");
		}
		ui.BroadcastMessage("activate");

		if (MatchSettings.isTimeLimit) {
			mainTimer = GameObject.FindGameObjectWithTag("Main Timer").GetComponent<ORTimer>();
			mainTimer.count = MatchSettings.matchLength;
			mainTimer.StartTimer();

			//the clock slip ticks along with it
			ORTimer clockTimer = FindObjectsOfType<TimeUIScript>()[0].GetComponent<ORTimer>();
			clockTimer.count = MatchSettings.matchLength;
			clockTimer.StartTimer();
		}

		if (MatchSettings.gameMode == MatchSettings.GAMEMODE_ARTIFACTS || MatchSettings.gameMode == MatchSettings.GAMEMODE_BESTOF) {
			TomeScript.Create();
		}
	}

	/// <summary>
	/// winner is the team in team games, else the player's index. The scores go to StaticStorage for
	/// the score screen.
	/// </summary>
	private void endMatch(int winner) {
		isOver = true;
		StaticStorage.playerKills = playerKills;
		StaticStorage.playerDeaths = playerDeaths;
		StaticStorage.teamKills = teamKills;
		StaticStorage.playerTomeScores = playerTomeScores;
		StaticStorage.teamTomeScores = teamTomeScores;
		StaticStorage.streaks = greatestStreaks;
		StaticStorage.winner = winner;

		sm.StopGameMusic();
		sm.StopClip(SoundLibrary.i.ambience[MatchSettings.mapNumber[0]]);
		if (MatchSettings.isTeams) {
			sm.PlayClip(SoundLibrary.i.teamWin[winner], false, 1 * MatchSettings.SFX_VOLUME);
		} else {
			sm.PlayClip(SoundLibrary.i.playerWin[winner], false, 1 * MatchSettings.SFX_VOLUME);
		}

		//freeze the arena while the score screen fades in
		Time.timeScale = 0;
		AutoFade.LoadLevel("Score Screen", 1f, 0.5f, Color.black);
	}

	//sent by PlayerScript when a projectile kills a player
	private void registerPlayerDeath(DeathPackage deathPackage) {
		if (isOver) {
			return;
		}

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

		if (MatchSettings.gameMode == 0 && !MatchSettings.isTimeLimit) {
			if (MatchSettings.isTeams && teamKills[MatchSettings.teams[killer]] >= MatchSettings.pointLimit) {
				endMatch(MatchSettings.teams[killer]);
			} else if (!MatchSettings.isTeams && playerKills[killer] >= MatchSettings.pointLimit) {
				endMatch(killer);
			}
		}

		//in Survivor a player out of lives stays out, and the last one standing wins
		if (MatchSettings.gameMode == 2 && playerDeaths[victim] >= MatchSettings.pointLimit) {
			int standing = 0;
			int lastStanding = 0;
			for (int i = 0; i < playerDeaths.Length; i++) {
				if (MatchSettings.players[i] != null && playerDeaths[i] < MatchSettings.pointLimit) {
					standing++;
					lastStanding = i;
				}
			}
			if (standing <= 1) {
				endMatch(lastStanding);
			}
		} else {
			respawnTimers[victim] = RESPAWN_DELAY;
		}
	}
}
