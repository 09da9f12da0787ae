/*
 * Drives the pause menu's volume settings and navigation, moving a selector over a column of
 * buttons from controller input and pushing level changes to the sound manager. Start draws the
 * three volume sliders from saved preferences. Update then runs each frame: it reads stick and
 * D-pad state, turns held directions into repeated steps through countdown timers, wraps the
 * selected index, and changes the master, music or SFX volume in MatchSettings on left or right.
 * Confirm on index 3 opens the controls menu and on index 4 fades to the main menu. While
 * StaticStorage.isControlsMenu is set, the menu hides its selector and ignores input.
 */
using UnityEngine;




public class PauseMenuManager : MonoBehaviour 
{
    private const float VERTICAL_JOYSTICK_DELAY_LENGTH = 0.2f;
    private const float JOYSTICK_DELAY_LENGTH = 0.3f;

	/// <summary>
	/// Order matters: indices 0 to 2 are the master, music and SFX sliders, and 3 and 4 are the
	/// confirm actions.
	/// </summary>
	public Transform[] buttons;
	public int selectedIndex;
	private SoundManager sm;
	
	private bool joystickUpPressed;
	private bool joystickDownPressed;
	private float verticalJoystickDelayTimer;

	private bool joystickLeftPressed;
	private bool joystickRightPressed;
	private bool joystickLeftWasPressed;
	private bool joystickRightWasPressed;
	private float joystickDelayTimer;
	
	public GameObject selector;

	void Start()
	{
        sm = SoundManager.GetSingleton();
		selector.transform.localPosition = buttons[selectedIndex].localPosition;
		sm.PlayClip(SoundLibrary.i.selectMenu, false, 1 * MatchSettings.SFX_VOLUME);

        // Each slider sprite is named by its volume times ten, truncated, so 0.7 picks
        // "settingsSlider/7".
        buttons[0].GetComponent<tk2dSprite>().SetSprite("settingsSlider/" + ((int)(PlayerPrefs.GetFloat("MASTER_VOLUME") * 10)).ToString());
        buttons[1].GetComponent<tk2dSprite>().SetSprite("settingsSlider/" + ((int)(PlayerPrefs.GetFloat("MUSIC_VOLUME") * 10)).ToString());
        buttons[2].GetComponent<tk2dSprite>().SetSprite("settingsSlider/" + ((int)(PlayerPrefs.GetFloat("SFX_VOLUME") * 10)).ToString());

	}
	
	void Update () {
	
	
	// Clearing the flags here means a direction still held when the controls menu closes is read
	// fresh on the next frame.
	if (StaticStorage.isControlsMenu)
	{
	    selector.SetActive(false);
	    joystickUpPressed = false;
	    joystickDownPressed = false;

	    joystickLeftPressed = false;
	    joystickRightPressed = false;
	    return;
	}
	         
    selector.SetActive(true);
    joystickUpPressed = InControl.InputManager.ActiveDevice.LeftStick.Vector.y >= 0.5f || InControl.InputManager.ActiveDevice.DPadUp.IsPressed;
    joystickDownPressed = InControl.InputManager.ActiveDevice.LeftStick.Vector.y <= -0.5f || InControl.InputManager.ActiveDevice.DPadDown.IsPressed;

    // Horizontal steps need a deeper tilt (0.75) than vertical ones (0.5), so a diagonal push
    // tends to move the selection without changing a volume.
    joystickLeftPressed = InControl.InputManager.ActiveDevice.LeftStick.Vector.x <= -0.75f || InControl.InputManager.ActiveDevice.DPadLeft.IsPressed;
    joystickRightPressed = InControl.InputManager.ActiveDevice.LeftStick.Vector.x >= 0.75f || InControl.InputManager.ActiveDevice.DPadRight.IsPressed;

    joystickLeftWasPressed = false;
    joystickRightWasPressed = false;

    // The timer is zeroed on release, so the first frame of a press fires a step at once and
    // holding repeats it every 0.3 s; the WasPressed flags last only for that one frame.
    if (joystickLeftPressed || joystickRightPressed)
    {
        joystickDelayTimer -= Time.deltaTime;
        if (joystickDelayTimer <= 0)
        {
            if (joystickLeftPressed) {joystickLeftWasPressed = true;}
            else {joystickRightWasPressed = true;}
            joystickDelayTimer = JOYSTICK_DELAY_LENGTH;
        }
    }
    else
    {
        joystickDelayTimer = 0;
    }


    if (joystickUpPressed || joystickDownPressed)
    {
        verticalJoystickDelayTimer -= Time.deltaTime;
        if (verticalJoystickDelayTimer <= 0)
        {
            // Moving down from index 1 or up from index 0 calls SetVolume(15, 0) before the index
            // changes.
            if (joystickDownPressed) 
	        {
	            if (selectedIndex == 1) {sm.SetVolume(15, 0);}
	             selectedIndex++;
	        }
        	else 
	        {
                if (selectedIndex == 0) {sm.SetVolume(15, 0);}
	             selectedIndex--;
	        }
            
         
         sm.PlayClip(SoundLibrary.i.navigateMenu, false, 1 * MatchSettings.SFX_VOLUME);
         verticalJoystickDelayTimer = VERTICAL_JOYSTICK_DELAY_LENGTH;
         
        }
    }
    else
    {
        verticalJoystickDelayTimer = 0;
    }

	// Wrapping has to happen before the volume switch and the final selector move, which index
	// buttons directly; up from 0 lands on the last button.
	if (selectedIndex < 0)
		selectedIndex = buttons.Length-1;
	else if (selectedIndex >= buttons.Length)
		selectedIndex = 0;

	if (joystickLeftWasPressed)
		{
    		
    		switch (selectedIndex)
    		{
    			case 0:
    				// The 0.05 and 0.95 guards keep volume in roughly 0 to 1 despite float drift:
    				// at 0.1 one more step down gives about 0, and the next is refused.
    				if (MatchSettings.MASTER_VOLUME > 0.05f)
    					MatchSettings.MASTER_VOLUME -= 0.1f;
    				buttons[0].GetComponent<tk2dSprite>().SetSprite("settingsSlider/" + ((int)(MatchSettings.MASTER_VOLUME * 10)).ToString());
                    // Changing master rescales both the value set with SetVolume(15, ...), music
                    // times master, and the ambience level.
                    sm.SetVolume(15, 1 * MatchSettings.MUSIC_VOLUME * MatchSettings.MASTER_VOLUME);
                    updateAmbienceVolume();
    			    break;
    				
    			case 1:
    				if (MatchSettings.MUSIC_VOLUME > 0.05f)
    					MatchSettings.MUSIC_VOLUME -= 0.1f;
    				buttons[1].GetComponent<tk2dSprite>().SetSprite("settingsSlider/" + ((int)(MatchSettings.MUSIC_VOLUME * 10)).ToString());
    				sm.SetVolume(15, 1 * MatchSettings.MUSIC_VOLUME * MatchSettings.MASTER_VOLUME);
    			    break;
    			    
    			case 2:
    				if (MatchSettings.SFX_VOLUME > 0.05f)
    					MatchSettings.SFX_VOLUME -= 0.1f;
    				buttons[2].GetComponent<tk2dSprite>().SetSprite("settingsSlider/" + ((int)(MatchSettings.SFX_VOLUME * 10)).ToString());
    			    updateAmbienceVolume();
    				break;
    		}
		}
		else if (joystickRightWasPressed)
		{
		  	
		  	switch (selectedIndex)
    		{
    			case 0:
    				if (MatchSettings.MASTER_VOLUME < 0.95f)
    					MatchSettings.MASTER_VOLUME += 0.1f;
    				buttons[0].GetComponent<tk2dSprite>().SetSprite("settingsSlider/" + ((int)(MatchSettings.MASTER_VOLUME * 10)).ToString());
    				sm.SetVolume(15, 1 * MatchSettings.MUSIC_VOLUME * MatchSettings.MASTER_VOLUME);
    				updateAmbienceVolume();
    			    break;
    			    
    			case 1:
    				if (MatchSettings.MUSIC_VOLUME < 0.95f)
    					MatchSettings.MUSIC_VOLUME += 0.1f;
    				buttons[1].GetComponent<tk2dSprite>().SetSprite("settingsSlider/" + ((int)(MatchSettings.MUSIC_VOLUME * 10)).ToString());
    				sm.SetVolume(15, 1 * MatchSettings.MUSIC_VOLUME * MatchSettings.MASTER_VOLUME);
    			    break;

                case 2:
                    if (MatchSettings.SFX_VOLUME < 0.95f)
                        MatchSettings.SFX_VOLUME += 0.1f;
                    buttons[2].GetComponent<tk2dSprite>().SetSprite("settingsSlider/" + ((int)(MatchSettings.SFX_VOLUME * 10)).ToString());
                    updateAmbienceVolume();
                    break;
    		}
		}
	    

    if (InControl.InputManager.ActiveDevice.Action1.WasPressed)
    {
    	switch(selectedIndex)
    	{
    		case 3 :
    			ControlsMenuScript.Create();
                
    			break;
    		case 4 :

	            // The vertical delay constant doubles as both fade durations, 0.2 s each.
	            AutoFade.LoadLevel("MainMenu", VERTICAL_JOYSTICK_DELAY_LENGTH, VERTICAL_JOYSTICK_DELAY_LENGTH, Color.black);
    			break;

    	}
    }

    selector.transform.localPosition = buttons[selectedIndex].localPosition;
	}

    /// <summary>
    /// Scales the current map's ambience clip by a per-map factor times SFX and master volume. Maps
    /// 0 and 2 use 1, map 1 uses 0.05, and any other map number leaves the factor at 0, which
    /// silences it; map 1 at SFX 0.5 and master 1 gives 0.025.
    /// </summary>
    void updateAmbienceVolume()
    {
        float m = 0;
        switch (MatchSettings.mapNumber[0])
        {
            case 0 :
                m = 1;
                break;
            case 1 :
                m = .05f;
                break;
            case 2 :
                m = 1;
                break;
        }

        sm.SetVolume(SoundLibrary.i.ambience[MatchSettings.mapNumber[0]], m * MatchSettings.SFX_VOLUME * MatchSettings.MASTER_VOLUME);
    }
}
