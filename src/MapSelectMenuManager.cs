/*
 * Runs the map selection screen for up to six controllers. Every frame it merges their input and
 * moves a wrapping selection index at most once per 0.2 s while a direction is held. It then
 * returns to the main menu, or saves the choice and loads the match scene. The buttons,
 * buttonTexts and glowRegions arrays share this index, and the last chosen map is restored from
 * PlayerPrefs on Start.
 */
using UnityEngine;

public class MapSelectMenuManager : MonoBehaviour {
    private const float JOYSTICK_DELAY_LENGTH = 0.2f;
    public Transform[] buttons;
    public GameObject[] buttonTexts;
    public GameObject[] glowRegions;
    public GameObject selector;
    /// <summary>
    /// Starts at the saved LAST_PLAYED_MAP, or at 0 if none is saved.
    /// </summary>
    public int selectedIndex;
    private SoundManager sm;
    private bool joystickUpPressed, joystickDownPressed;
    private float joystickDelayTimer;

    private void Start() {
        // Choosing a map sets timeScale to 0 before the scene load, so it is reset here.
        Time.timeScale = 1;
        sm = SoundManager.GetSingleton();
        selectedIndex = PlayerPrefs.GetInt("LAST_PLAYED_MAP", 0);
    }

    private void Update() {
        joystickUpPressed = joystickDownPressed = false;
        bool selectedKeyPressed = false;
        bool escapeKeyPressed = false;
        // Any player's input counts. Up is tested first, so a player pressing both directions
        // counts as up.
        for(int i = 0; i < 6; i++) {
            if(MatchSettings.players[i] != null) {
                if(MatchSettings.players[i].LeftStick.Vector.y >= 0.5f || MatchSettings.players[i].DPadUp.IsPressed) {
                    joystickUpPressed = true;
                } else if(MatchSettings.players[i].LeftStick.Vector.y <= -0.5f || MatchSettings.players[i].DPadDown.IsPressed) {
                    joystickDownPressed = true;
                }

                if(MatchSettings.players[i].Action1.WasPressed) {
                    selectedKeyPressed = true;
                }

                if(MatchSettings.players[i].Action2.WasPressed) {
                    escapeKeyPressed = true;
                }
            }
        }

        // A new press finds the timer at 0 and moves at once; held input repeats every 0.2 s.
        // Holding down for 0.5 s moves at about 0, 0.2 and 0.4 s.
        if(joystickUpPressed || joystickDownPressed) {
            joystickDelayTimer -= Time.deltaTime;
            if(joystickDelayTimer <= 0) {
				if(joystickDownPressed) {
					selectedIndex++;
				} else {
					selectedIndex--;
				}
                sm.PlayClip(SoundLibrary.i.navigateMenu, false, 1f * MatchSettings.SFX_VOLUME);
				joystickDelayTimer = JOYSTICK_DELAY_LENGTH;
            }
        } else {
            // Releasing resets the delay, so the next press acts at once.
            joystickDelayTimer = 0;
        }

        // Wraps at both ends: stepping up from 0 selects the last button.
        if(selectedIndex < 0) {
            selectedIndex = buttons.Length - 1;
        } else if(selectedIndex >= buttons.Length) {
            selectedIndex = 0;
        }

        // If back and select are pressed in the same frame, back wins.
        if(escapeKeyPressed) {
            AutoFade.LoadLevel("MainMenu", JOYSTICK_DELAY_LENGTH, JOYSTICK_DELAY_LENGTH, Color.black);
        } else if(selectedKeyPressed) {
            Time.timeScale = 0;
            PlayerPrefs.SetInt("LAST_PLAYED_MAP", selectedIndex);

            for(int i = 0; i < 64; i++) {
                sm.StopChannel(i);
            }
            sm.PlayClip(SoundLibrary.i.startMatch, false, 1f * MatchSettings.SFX_VOLUME);

            // The second entry is a random integer from 0 to 2, because the upper bound of the
            // integer Random.Range is excluded.
            MatchSettings.mapNumber = new int[] { selectedIndex, Random.Range(0, 3) };
            AutoFade.LoadLevel("MainScene", JOYSTICK_DELAY_LENGTH, 1f, Color.black);
        }

        // Only the first three entries are shown or hidden here.
        for(int i = 0; i < 3; i++) {
            bool active = i == selectedIndex;
            buttonTexts[i].SetActive(active);
            glowRegions[i].SetActive(active);
        }

        selector.transform.position = buttons[selectedIndex].position;
    }
}
