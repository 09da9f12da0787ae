/*
 * Fills one end-of-match tile for the player at index playerNum from StaticStorage: kills, deaths,
 * a third stat, MVP and winner badges, and a title sprite. The MVP index and title list come from
 * the TileManagerScript on a parent object, which fills them in its Awake.
 */
using UnityEngine;
using InControl;

public class PlayerTileScript : MonoBehaviour {

	public int playerNum;
	public GameObject kills;
	public GameObject deaths;
	public GameObject streak;
    public GameObject mvp;
    public GameObject winner;
    public GameObject title;
	private tk2dTextMesh killsText;
	private tk2dTextMesh deathsText;
    private tk2dTextMesh streakText;
    private tk2dSprite titleSprite;
    private TileManagerScript tmScript;

    // Use this for initialization
    void Start() {

        tmScript = transform.GetComponentInParent<TileManagerScript>();

        killsText = kills.GetComponent<tk2dTextMesh>();
        deathsText = deaths.GetComponent<tk2dTextMesh>();
        streakText = streak.GetComponent<tk2dTextMesh>();
        titleSprite = title.GetComponent<tk2dSprite>();

        killsText.text = StaticStorage.playerKills[playerNum].ToString();
        deathsText.text = StaticStorage.playerDeaths[playerNum].ToString();

        // Modes 0 and 2 show the stat as a plain number. Other modes treat it as seconds, so 125.7
        // becomes 2:05.
        if (MatchSettings.gameMode == 0 || MatchSettings.gameMode == 2) {
            streakText.text = StaticStorage.streaks[playerNum].ToString();
        } else {
            streakText.text = 
                ((int)StaticStorage.streaks[playerNum] / 60) + 
                ":" 
                + (((int)StaticStorage.streaks[playerNum]) % 60).ToString("00");
        }

        // The MVP badge appears only in team games of mode 0 or 1.
        if (MatchSettings.isTeams) { 

            if (MatchSettings.gameMode == 0 || MatchSettings.gameMode == 1) { 

                if (tmScript.mvp == playerNum) { 
                    mvp.SetActive(true);
                } 
            }
        }

        // In team games the winner value is compared with the player's team; otherwise it is
        // compared with the player index.
        if (MatchSettings.isTeams &&  MatchSettings.teams[playerNum] == StaticStorage.winner) {
            winner.SetActive(true);
        } else if (!MatchSettings.isTeams && StaticStorage.winner == playerNum) {
            winner.SetActive(true);
        }


        // The sprite name is the title number as text, for example "17".
        titleSprite.SetSprite(tmScript.titles[playerNum].ToString());
	}
}
