/*
 * Runs the free-for-all join screen, where each device pressing Action1 takes the first free of
 * six slots in MatchSettings.players and gets a random mage flag in isMageArray. Once two devices
 * have joined, a press-start prompt appears, and a Menu press from a joined device records the
 * player count and loads MapSelection. An Action2 press from a device that has not joined returns
 * to the mode menu by tweening movingMenus and disabling this component. OnEnable resets both
 * arrays each time the screen is shown, and a device that detaches loses its slot.
 */
using UnityEngine;
using InControl;

public class FFAJoinScript : MonoBehaviour {

    private const float GO_BACK_DELAY = 0.05f;
    private SoundManager sm;
    /// <summary>
    /// Indexed 0 to 5 by the fixed loops, so at least six orbs must be assigned.
    /// </summary>
    public GameObject[] playerOrbs;
    private MainMenuScript mmScript;
    private float goBackDelayTimer;
    public GameObject pressStartToContinue;
    /// <summary>
    /// Set when the count reaches two and cleared when it falls back to one; it gates the Menu
    /// press that starts map selection.
    /// </summary>
    private bool startMode;

    // Use this for initialization
    void Start() {
        sm = SoundManager.GetSingleton();
        mmScript = Camera.main.GetComponent<MainMenuScript>();
    }

    void OnEnable() {
        InputManager.OnDeviceDetached += handleDetach;

        // New arrays on every enable, so joins from an earlier visit are discarded.
        MatchSettings.players = new InputDevice[6];
        MatchSettings.isMageArray = new bool[6];

        startMode = false;

        for (int i = 0; i < 6; i++) {

            playerOrbs[i].GetComponent<PlayerOrb>().enabled = true;
            playerOrbs[i].GetComponent<JoesTrailRenderer>().enabled = true;

        }
    }

    void OnDisable() {
        InputManager.OnDeviceDetached -= handleDetach;

        for (int i = 0; i < 6; i++) {

            playerOrbs[i].GetComponent<PlayerOrb>().enabled = false;
            playerOrbs[i].GetComponent<JoesTrailRenderer>().enabled = false;

        }
    }

    // Update is called once per frame
    void Update() {
        // The timer may go below zero; the check below accepts any value up to zero.
        if (goBackDelayTimer > 0f) {
            goBackDelayTimer -= Time.deltaTime;
        }
        InputDevice inputDevice = InputManager.ActiveDevice;
        // Only the most recently active device is checked each frame. Join is tested first, and
        // going back requires an unjoined device, so Action2 from a joined player does nothing.
        if (inputDevice.Action1.WasPressed && !containsDevice(inputDevice)) {
            addPlayer(inputDevice);
        }
        else if (inputDevice.Action2.WasPressed && goBackDelayTimer <= 0f && !containsDevice(inputDevice)) {
            goBack();
        }
        else if (startMode && inputDevice.MenuWasPressed && containsDevice(inputDevice)) {
            startMapSelection();
        }
    }

    private void handleDetach(InputDevice id) {
        if (containsDevice(id)) {
            for (int i = 0; i < 6; i++) {
                // Devices are matched by GetHashCode rather than by reference.
                if (MatchSettings.players[i] != null && MatchSettings.players[i].GetHashCode() == id.GetHashCode()) {

                    removePlayer(i);

                }
            }
        }
    }

    private void goBack() {
        sm.PlayClip(
            SoundLibrary.i.back,
            false,
            1f * MatchSettings.SFX_VOLUME
        );
        for (int i = 0; i < 6; i++) {
            playerOrbs[i].SendMessage("disconnect");
        }
        // Restores the button for the current mode and menu 3, then slides the menus to x = -200;
        // when the slide completes, the camera object receives disableMenu with 4.
        mmScript.gameModeButtons[MatchSettings.gameMode].SetActive(true);
        mmScript.menus[3].enabled = true;
        mmScript.menus[3].gameObject.SetActive(true);
        mmScript.disableSelectorTwo = true;
        iTween.MoveTo(
            Camera.main.GetComponent<MainMenuScript>().movingMenus,
            iTween.Hash(
                "position",
                new Vector3(-200, 0, 0),
                "time",
                0.2f,
                "easetype",
                iTween.EaseType.easeInOutQuad,
                "oncomplete",
                "disableMenu",
                "oncompleteparams",
                4,
                "oncompletetarget",
                Camera.main.gameObject
            )
        );

        // Disabling runs OnDisable, which unsubscribes from detach events and switches the orbs
        // off.
        enabled = false;
    }

    private void addPlayer(InputDevice inputDevice) {

        // If all six slots are full, the loop ends without adding anyone or playing a sound.
        for (int i = 0; i < MatchSettings.players.Length; i++) {
            if (MatchSettings.players[i] == null) {
                sm.PlayClip(
                    SoundLibrary.i.join[Random.Range(0, SoundLibrary.i.join.Length)],
                    false,
                    1f * MatchSettings.SFX_VOLUME
                );
                // The voice clip is chosen by slot, so joinVoice needs at least six entries.
                sm.PlayClip(
                    SoundLibrary.i.joinVoice[i],
                    false,
                    1f * MatchSettings.SFX_VOLUME
                );

                // The integer Random.Range excludes its upper bound, so this gives 0 or 1, a
                // fifty-fifty mage flag.
                int number = Random.Range(0, 2);
                if (number == 0) {
                    MatchSettings.isMageArray[i] = true;
                } else {
                    MatchSettings.isMageArray[i] = false;
                }

                MatchSettings.players[i] = inputDevice;

                // Exactly two, so the prompt and sound fire only when going from one player to
                // two, not on later joins.
                if (getDeviceCount() == 2) {
                    sm.PlayClip(
                        SoundLibrary.i.mageGetTome,
                        false,
                        1f * MatchSettings.SFX_VOLUME 
                    );

                    pressStartToContinue.SetActive(true);
                    startMode = true;
                }

                return;
            }
        }

    }

    private void removePlayer(int index) {
        sm.PlayClip(
            SoundLibrary.i.back,
            false,
            1f * MatchSettings.SFX_VOLUME
        );
        // Blocks going back for 0.05 s after a removal.
        goBackDelayTimer = GO_BACK_DELAY;
        MatchSettings.players[index] = null;

        // Fires only when dropping from two players to one; dropping from one to zero changes
        // nothing here.
        if (getDeviceCount() == 1) {
            sm.PlayClip(
                SoundLibrary.i.dropTome,
                false,
                1f * MatchSettings.SFX_VOLUME
            );
            pressStartToContinue.SetActive(false);
            startMode = false;
        }
    }

    private bool containsDevice(InputDevice id) {
        for (int i = 0; i < 6; i++) {
            if (MatchSettings.players[i] != null && MatchSettings.players[i].GetHashCode() == id.GetHashCode()) {
                return true;
            }
        }

        return false;
    }

    private int getDeviceCount() {
        int count = 0;
        for (int i = 0; i < 6; i++) {
            if (MatchSettings.players[i] != null) {
                count++;
            }
        }

        return count;
    }

    private void startMapSelection() {
        Time.timeScale = 0; //Pause the game until the next scene loads

        MatchSettings.numOfPlayers = getDeviceCount();
        AutoFade.LoadLevel("MapSelection", 0.2f, 0.2f, Color.black);
    }
}
