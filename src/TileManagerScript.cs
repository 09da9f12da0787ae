/*
 * Sets up the end-of-match screen. Awake restores normal time scale, draws a distinct random title
 * number from 1 to 50 for each player and, in team games of mode 0 or 1, picks an MVP index. Start
 * destroys tiles beyond numOfPlayers and starts looping end music, and Update waits for Action1 or
 * Menu to stop all sound and fade back to MainMenu.
 */
using UnityEngine;
using System.Collections.Generic;
using InControl;

public class TileManagerScript : MonoBehaviour {


    private const int NUMBER_OF_TITLES = 50;



    public GameObject[] playerTiles;
    private SoundManager sm;
    public List<int> titles;
    public int mvp;

    void Awake() {
        // Restores the time scale to 1 so this scene runs at normal speed even if an earlier scene
        // paused it.
        Time.timeScale = 1f;

        titles = new List<int>();
        for (int i = 0; i < MatchSettings.numOfPlayers; i++) {

            int randomTitle;
            // Redraws until it finds an unused number, so titles are distinct; this only finishes
            // if numOfPlayers is at most 50.
            do {
                randomTitle = Random.Range(1, NUMBER_OF_TITLES + 1);
            } while (titles.Contains(randomTitle));

            titles.Add(randomTitle);

        }

        if (MatchSettings.isTeams) {
            if (MatchSettings.gameMode == 0) //DM
            {
                // The strict comparison keeps the earlier index on ties; if every count is zero,
                // mvp keeps its previous value, 0 by default.
                int most = 0;
                for (int i = 0; i < StaticStorage.playerKills.Length; i++) {
                    if (StaticStorage.playerKills[i] > most) {
                        most = StaticStorage.playerKills[i];
                        mvp = i;
                    }
                }

            } else if (MatchSettings.gameMode == 1) //TDM
            {
                // This picks the highest tome score the same way, with the earlier index winning
                // ties.
                float most = 0f;
                for (int i = 0; i < StaticStorage.playerKills.Length; i++) {
                    if (StaticStorage.playerTomeScores[i] > most) {
                        most = StaticStorage.playerTomeScores[i];
                        mvp = i;
                    }
                }
            }
        }
    }

    // Use this for initialization
    void Start () {
		for (int i = MatchSettings.numOfPlayers; i < playerTiles.Length; i++) {
			Destroy(playerTiles[i]);
		}
        sm = SoundManager.GetSingleton();
        sm.PlayClip(
            SoundLibrary.i.endGameMusic[Random.Range(0, SoundLibrary.i.endGameMusic.Length)],
            true,
            1f * MatchSettings.MUSIC_VOLUME
        );
	}

    // Update is called once per frame
    void Update() {
        if (InputManager.ActiveDevice.Action1.WasPressed || InputManager.ActiveDevice.MenuWasPressed) {
            // Stops channels 0 to 63 before the confirm sound plays and the scene fades out.
            for (int i = 0; i < 64; i++) {
                sm.StopChannel(i);
            }

            sm.PlayClip(
                    SoundLibrary.i.projectileMageRogue,
                    false,
                    1f * MatchSettings.SFX_VOLUME
                );

            AutoFade.LoadLevel("MainMenu", 0.5f, 0.5f, Color.black);
        }
    }



}
