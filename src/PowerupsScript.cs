/*
 * While enabled, shows a picker over three power-up icons and lets the active device toggle them.
 * Left and right move the picker with a 0.3 s repeat and wrap across the three slots. Action1
 * flips the selected power-up in MatchSettings.powerUps and swaps its icon between name variants.
 * It also saves the new state to PlayerPrefs as 1 or 0 under a key made of the game mode and slot.
 * The picker object is shown on enable and hidden on disable.
 */
using UnityEngine;
using InControl;

public class PowerupsScript : MonoBehaviour {

	private const float JOYSTICK_DELAY_LENGTH = 0.3f;

	public GameObject picker;
	public int gameMode;
	public tk2dSprite[] sprites;

	int index = 0;

	bool joystickLeftPressed = false;
	bool joystickRightPressed = false;
	bool joystickLeftWasPressed = false;
	bool joystickRightWasPressed = false;
	float joystickDelayTimer = 0f;

	void OnEnable () {
		picker.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		joystickLeftPressed = (InControl.InputManager.ActiveDevice.LeftStick.Vector.x <= -0.75F || InControl.InputManager.ActiveDevice.DPadLeft.IsPressed);
		joystickRightPressed = (InControl.InputManager.ActiveDevice.LeftStick.Vector.x >= 0.75F || InControl.InputManager.ActiveDevice.DPadRight.IsPressed);
		// The step flags are cleared every frame, so each repeat interval moves the picker by at
		// most one slot.
		joystickLeftWasPressed = false;
		joystickRightWasPressed = false;

		if (joystickLeftPressed || joystickRightPressed) {
			joystickDelayTimer -= Time.deltaTime;
			if (joystickDelayTimer <= 0) {
				// If left and right both read as pressed, left wins.
				if (joystickLeftPressed) {
					joystickLeftWasPressed = true;
				}
				else {
					joystickRightWasPressed = true;
				}
				joystickDelayTimer = JOYSTICK_DELAY_LENGTH;
			}
		}
		else {
			joystickDelayTimer = 0f;
		}

		if (joystickLeftWasPressed) {
			index--;
		}
		else if (joystickRightWasPressed) {
			index++;
		}

		// The three slots are fixed here, so the index wraps within 0 to 2.
		if (index < 0) {
			index = 2;
		}
		else if (index >= 3) {
			index = 0;
		}

		// Picker x is 5 plus 5 per slot: slot 0 is at 5 and slot 2 is at 15.
		picker.transform.localPosition = new Vector2(5 + (index * 5), picker.transform.localPosition.y);

		if (InControl.InputManager.ActiveDevice.Action1.WasPressed) {
			string newSpriteName = sprites[index].CurrentSprite.name;
			// A name containing "1" has every "1" changed to "2"; any other name has every "2"
			// changed to "1".
			if (newSpriteName.Contains("1")) {
				newSpriteName = newSpriteName.Replace("1", "2");
			}
			else {
				newSpriteName = newSpriteName.Replace("2", "1");
			}

			sprites[index].SetSprite(newSpriteName);
			MatchSettings.powerUps[index] = !MatchSettings.powerUps[index];

			int powerupActive = 0;
			if (MatchSettings.powerUps[index]) {
				powerupActive = 1;
			}

			// The key takes its mode from MatchSettings.gameMode rather than this component's
			// gameMode field, and has the form mode, "_POWERUPS_", slot.
			PlayerPrefs.SetInt(MatchSettings.gameMode + "_POWERUPS_" + index, powerupActive);
		}
	}

	void OnDisable() {
		picker.SetActive(false);
	}
}
