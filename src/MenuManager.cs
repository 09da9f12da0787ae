/*
 * Moves a selection index up and down through a list of buttons using the left stick or D-pad,
 * wrapping at both ends. A held input repeats every 0.2 s. fromNorth records whether the last move
 * went down (true) or up. The Mode Select menu restores its index from PlayerPrefs, and the Setup
 * menu starts on its last button each time it is enabled. All input is ignored while
 * StaticStorage.isControlsMenu is set.
 */
using UnityEngine;
using InControl;

public class MenuManager : MonoBehaviour {

	private const float JOYSTICK_DELAY_LENGTH = 0.2f;

	public Transform[] buttons;
	public int selectedIndex;
	public bool fromNorth = true;
	SoundManager sm;

	private bool joystickUpPressed = false;
	private bool joystickDownPressed = false;
	private float joystickDelayTimer = 0f;
	
	void Start() {
		sm = SoundManager.GetSingleton();

		if (this.name == "Mode Select Menu") {
			selectedIndex = PlayerPrefs.GetInt("MODE_SELECT_MENU_INDEX");
		}
	}

	void OnEnable() {
		if (this.name == "Setup Menu") {
			selectedIndex = buttons.Length - 1;
		}
	}

	// Update is called once per frame
	void Update () {

		if (StaticStorage.isControlsMenu) {
			joystickUpPressed = false;
			joystickDownPressed = false;
			return;
		}

		joystickUpPressed = (InControl.InputManager.ActiveDevice.LeftStick.Vector.y >= 0.5F || InControl.InputManager.ActiveDevice.DPadUp.IsPressed);
		joystickDownPressed = (InControl.InputManager.ActiveDevice.LeftStick.Vector.y <= -0.5F || InControl.InputManager.ActiveDevice.DPadDown.IsPressed);

		if (joystickUpPressed || joystickDownPressed) {
			// The timer is zeroed on release, so the first press moves at once; holding the input
			// then moves again every JOYSTICK_DELAY_LENGTH.
			joystickDelayTimer -= Time.deltaTime;
			if (joystickDelayTimer <= 0) {
				// If up and down both read as pressed, down wins.
				if (joystickDownPressed) {
					fromNorth = true;
					selectedIndex++;
				}
				else {
					fromNorth = false;
					selectedIndex--;
				}
				sm.PlayClip(SoundLibrary.i.navigateMenu, false, 1 * MatchSettings.SFX_VOLUME);
				joystickDelayTimer = JOYSTICK_DELAY_LENGTH;
			}
		}
		else {
			joystickDelayTimer = 0f;
		}

		// Wrapping with 4 buttons sends -1 to 3 and 4 to 0. It also resets an out-of-range index
		// restored from PlayerPrefs to 0 on the first frame.
		if (selectedIndex < 0) {
			selectedIndex = buttons.Length - 1;
		}
		else if (selectedIndex >= buttons.Length) {
			selectedIndex = 0;
		}

	}
}
