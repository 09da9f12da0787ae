/*
 * Drives the front-end menus of a game with one polled state machine. Each frame Update finds
 * which entry of menus is the only enabled one and runs that screen's input handling: the main
 * menu, the settings, the game mode choice, or the per-mode match options. Screens change by
 * enabling the next MenuManager and sliding movingMenus or a menu object with iTween; disableMenu
 * runs when the tween completes and turns the previous screen off. Match options are read from
 * PlayerPrefs into static MatchSettings fields and written back as they change. Joystick left and
 * right are turned into repeating single-frame ticks that the settings helpers read.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour
{
	/// <summary>
	/// Fetched in Start and used for every menu sound, so Start must run before Update plays
	/// anything.
	/// </summary>
	private SoundManager sm;
	
	/// <summary>
	/// Seconds between repeated left or right ticks while the stick or D-pad stays held.
	/// </summary>
	private const float JOYSTICK_DELAY_LENGTH = 0.3f;

    #region Exposed Variables
    public GameObject selector;
	public GameObject selectorTwo;
	/// <summary>
	/// Indices used by the code: 0 main menu, 1 settings, 2 mode select, 3 options for the chosen
	/// mode, 4 the screen holding FFAJoinScript, 5 the screen holding TeamJoinScript.
	/// </summary>
	public MenuManager[] menus;
	/// <summary>
	/// Slid sideways as one strip; the code rests it at x 0 for the main menu, -100 for mode
	/// select, -200 for mode options and -300 for the join screens.
	/// </summary>
	public GameObject movingMenus;
	public GameObject tips;
	public tk2dSprite modeText;
	/// <summary>
	/// Each of these four arrays is assigned to menus[3].buttons when its mode is chosen, so
	/// menus[3] navigates whichever set matches MatchSettings.gameMode.
	/// </summary>
	public Transform[] classicButtons;
	public Transform[] holdTheTomeButtons;
	public Transform[] survivorButtons;
	public Transform[] figOfPowerButtons;
	/// <summary>
	/// Indexed by MatchSettings.gameMode; the chosen entry is shown with the options screen and
	/// hidden again in disableMenu(3).
	/// </summary>
	public GameObject[] gameModeButtons;
	/// <summary>
	/// When true the mode options screen keeps selectorTwo hidden; acceptButtonClicked sets it and
	/// disableMenu clears it.
	/// </summary>
	public bool disableSelectorTwo;
    #endregion

    #region Private Variables
    /// <summary>
    /// Sprite names for option buttons; an entry's index is the value saved in PlayerPrefs, so
    /// index 1 of pointLimit means the second point limit.
    /// </summary>
    private string[] victoryType = new string[2]{"victoryPointLimit", "victoryTimeLimit"};
	private string[] timeLimit = new string[5]{"timeLimit1", "timeLimit2", "timeLimit3", "timeLimit4", "timeLimit5"};
	private string[] pointLimit = new string[5]{"pointLimit1", "pointLimit2", "pointLimit3", "pointLimit4", "pointLimit5"};
	private string[] mode = new string[2]{"modeFFA", "modeTeams"};
	private string[] friendlyFire = new string[2]{"friendlyFireOff", "friendlyFireOn"};
	private string[] length = new string[4]{"length1", "length2", "length3", "length4"};
	private string[] lives = new string[5]{"lives1", "lives2", "lives3", "lives4", "lives5"};
	
	/// <summary>
	/// Held state this frame: stick x past 0.75 in either direction or the matching D-pad button.
	/// </summary>
	private bool joystickLeftPressed;
	private bool joystickRightPressed;
	
	/// <summary>
	/// One-frame ticks derived from the held state and the repeat timer; updateStandardSetting and
	/// settingKeyPushed read only these.
	/// </summary>
	private bool joystickLeftWasPressed;
	private bool joystickRightWasPressed;
	
	/// <summary>
	/// Counts down while a direction is held; zero means the next held frame fires a tick.
	/// </summary>
	private float joystickDelayTimer;
    #endregion

    #region MonoBehaviour Functions
	/// <summary>
	/// Sets up the session and saved defaults, then reads the volumes and starts the menu theme.
	/// </summary>
	void Start()
	{
		// Resets the time scale in case the previous scene left it changed, so iTween slides and
		// the joystick timer advance.
		Time.timeScale = 1;
		
		StaticStorage.isControlsMenu = false;
		
		// Runs once per session: the input and sound manager prefabs are created here, ahead of
		// the GetSingleton call further down.
		if(StaticStorage.justStartedGame)
		{
			Instantiate(Resources.Load("prefabs/InControl"));
			Instantiate(Resources.Load("prefabs/Sound Manager"));
            Screen.SetResolution(1280, 720, true, 60);
			StaticStorage.justStartedGame = false;
		}
		
		// Only when the FIRST_TIME key is absent are the default settings written; later runs keep
		// the saved values.
		if(!PlayerPrefs.HasKey("FIRST_TIME"))
		{
			PlayerPrefs.SetInt("FIRST_TIME", 0);
			
			PlayerPrefs.SetFloat("MASTER_VOLUME", 0.4f);
			PlayerPrefs.SetFloat("MUSIC_VOLUME", 0.4f);
			PlayerPrefs.SetFloat("SFX_VOLUME", 0.3f);
			
			PlayerPrefs.SetInt("MODE_SELECT_MENU_INDEX", 0);
			
			PlayerPrefs.SetInt("0_IS_TIME_LIMIT", 0);
			// A point limit index of 1 maps to a limit of 10 in the switches below, and lives
			// index 2 also maps to 10.
			PlayerPrefs.SetInt("0_POINT_LIMIT", 1);
			PlayerPrefs.SetInt("0_MODE", 0);
			PlayerPrefs.SetInt("0_FRIENDLY_FIRE", 0);
			
			PlayerPrefs.SetInt("1_LENGTH", 1);
			PlayerPrefs.SetInt("1_MODE", 0);
			PlayerPrefs.SetInt("1_FRIENDLY_FIRE", 0);
			
			PlayerPrefs.SetInt("2_LIVES", 2);
			
			PlayerPrefs.SetInt("3_LENGTH", 1);
			
			// Four modes by three powerups gives twelve keys such as "2_POWERUPS_1", all on by
			// default.
			for(int i = 0; i < 4; i++)
			{
			    for(int j = 0; j < 3; j++)
			    {
			        PlayerPrefs.SetInt(i + "_POWERUPS_" + j, 1);
			    }
			}
			
			PlayerPrefs.SetInt("LAST_PLAYED_MAP", 0);
			
			StaticStorage.isFirstTime = true;
		}
		
		// Writes the defaults, if any, to storage before they are read back below.
		PlayerPrefs.Save();
		
		// Load the saved settings
	    MatchSettings.MASTER_VOLUME = PlayerPrefs.GetFloat("MASTER_VOLUME");
		MatchSettings.MUSIC_VOLUME = PlayerPrefs.GetFloat("MUSIC_VOLUME");
		MatchSettings.SFX_VOLUME = PlayerPrefs.GetFloat("SFX_VOLUME");
		
		// Load the sound manager to save references
		sm = SoundManager.GetSingleton();
		
		// Stop any game music and sounds in case they were left open
		sm.StopGameMusic();
		
		// Clears channels 0 to 63 so sounds from a previous scene stop before the theme plays.
		for(int i = 0; i < 64; i++)
		{
			sm.StopChannel(i);
		}
		
		// Play the main menu theme
	    sm.PlayClip(SoundLibrary.i.themeMusic, true, 1 * MatchSettings.MUSIC_VOLUME);
	}
	
	/// <summary>
	/// Runs the screen whose MenuManager is the only enabled one, after turning stick input into
	/// repeat ticks.
	/// </summary>
	void Update ()
	{
        #region "Findings" Enabled Menus
        // enabledIndex ends as the last enabled menu; it is only used when enabledCount is exactly
        // one.
        int enabledCount = 0;
		int enabledIndex = 0;

        for (int i = 0; i < menus.Length; i++)
		{
			if(menus[i].enabled == true)
			{
				enabledCount ++;
				enabledIndex = i;
			}
		}
        #endregion

        #region "Setting" Joystick inputs
        // A 0.75 deadzone so small stick drift does not move settings.
        joystickLeftPressed = (InControl.InputManager.ActiveDevice.LeftStick.Vector.x <= -0.75f || InControl.InputManager.ActiveDevice.DPadLeft.IsPressed);
		joystickRightPressed = (InControl.InputManager.ActiveDevice.LeftStick.Vector.x >= 0.75f || InControl.InputManager.ActiveDevice.DPadRight.IsPressed);
		
		// Cleared every frame so a tick lasts one frame only, even when the method returns early
		// below.
		joystickLeftWasPressed = false;
		joystickRightWasPressed = false;

        // You don't want to use input handled by the controller select menu while we ask the controls menu
        // for input
        if(StaticStorage.isControlsMenu)
			return;

        // With the timer at 0 on the first held frame it drops below zero and fires at once;
        // holding then repeats every 0.3 seconds. Left wins when both are held. Releasing resets
        // the timer to 0 so the next press fires immediately.
        if (joystickLeftPressed || joystickRightPressed)
        {
            joystickDelayTimer -= Time.deltaTime;

            if (joystickDelayTimer <= 0)
			{
				if (joystickLeftPressed)
				    joystickLeftWasPressed = true;
				else
				    joystickRightWasPressed = true;

                joystickDelayTimer = JOYSTICK_DELAY_LENGTH;
			}
		}
		else
		{
			joystickDelayTimer = 0.0f;
		}
        #endregion

        // While a slide is running two menus are enabled, because the next one is enabled before
        // the tween and the old one is disabled in disableMenu on completion, so the else branch
        // hides both selectors and ignores input mid-slide.
        if (enabledCount == 1)
		{
			bool showSelector = false;
			bool showSelectorTwo = false;

			switch(enabledIndex)
			{
			    #region Main Menu
				// Main menu: selector follows the highlighted button and Action1 picks among mode
				// select, settings and quit.
				case 0:
						showSelector = true;
						showSelectorTwo = false;
					
                        // Move the main selector box
			    		selector.transform.position = menus[0].buttons[menus[0].selectedIndex].transform.position;
                        
                        // Press the button that the main selector is hovering over
				    	if(InControl.InputManager.ActiveDevice.Action1.WasPressed)
					    {
						    switch(menus[0].selectedIndex)
						    {
							    case 0:	// Select mode

										sm.PlayClip(SoundLibrary.i.selectMenu, false, 1 * MatchSettings.SFX_VOLUME);
								
										// Enabling menus[2] now and disabling menus[0] in
										// disableMenu(0) after the slide gives the two-enabled
										// period that blocks input during the move.
										menus[2].enabled = true;
								
										menus[2].gameObject.SetActive(true);
										// Slides the strip from x 0 to -100 to bring mode select
										// into view.
										iTween.MoveTo(movingMenus, iTween.Hash("position", new Vector3(-100, 0), "time", 0.2f, "easetype", iTween.EaseType.easeInOutExpo, "oncomplete", "disableMenu", "oncompleteparams", 0, "oncompletetarget", this.gameObject));

										break;
							
							    case 1:	// Settings

										sm.PlayClip(SoundLibrary.i.menuOpen, false, 1 * MatchSettings.SFX_VOLUME);
								
										menus[1].enabled = true;
						
						                menus[1].gameObject.SetActive(true);
						                // Update Volume Bars
						                menus[1].buttons[0].GetComponent<tk2dSprite>().SetSprite("settingsSlider/" + ((int)(PlayerPrefs.GetFloat("MASTER_VOLUME") * 10)));
						                menus[1].buttons[1].GetComponent<tk2dSprite>().SetSprite("settingsSlider/" + ((int)(PlayerPrefs.GetFloat("MUSIC_VOLUME") * 10)));
						                menus[1].buttons[2].GetComponent<tk2dSprite>().SetSprite("settingsSlider/" + ((int)(PlayerPrefs.GetFloat("SFX_VOLUME") * 10)));
						    
						                // Settings slide in to (0, 0) and slide out to (0, 55)
						                // when closed.
						                iTween.MoveTo(menus[1].gameObject, iTween.Hash("position", new Vector3(0, 0), "time", 0.2f, "easetype", iTween.EaseType.easeInOutExpo, "oncomplete", "disableMenu", "oncompleteparams", 0, "oncompletetarget", this.gameObject));

										break;
							
								case 2:	// Exit game

										Application.Quit();
										
										break;
						    }
					    }
						
						break;
                #endregion

                #region Settings
                // Settings: rows 0 to 2 are volumes changed with left and right ticks, row 3 opens
                // the controls menu, Action2 saves and closes.
                case 1:
                        showSelector = true;
						showSelectorTwo = false;
					
                        selector.transform.position = menus[1].buttons[menus[1].selectedIndex].transform.position;
					
				    	if(InControl.InputManager.ActiveDevice.Action1.WasPressed && menus[1].selectedIndex == 3)
					    {
						    sm.PlayClip(SoundLibrary.i.selectMenu, false, 1 * MatchSettings.SFX_VOLUME);
                    
						    // ControlsMenuScript.Create is followed by
						    // StaticStorage.isControlsMenu guarding Update, so while it is set
						    // this script's input handling stops.
						    ControlsMenuScript.Create();
					    }
					
						if(joystickLeftWasPressed)
						{
							switch(menus[1].selectedIndex)
							{
								case 0:		// Master Volume
										
										// Volumes move in 0.1 steps; the 0.05 and 0.95 guards stop
										// a step from going past about 0 or 1 despite float
										// rounding.
										if(MatchSettings.MASTER_VOLUME > 0.05f)
											MatchSettings.MASTER_VOLUME -= 0.1f;
										
										menus[1].buttons[0].GetComponent<tk2dSprite>().SetSprite("settingsSlider/" + ((int)(MatchSettings.MASTER_VOLUME * 10)));
										
										// Immediately update the music volume in case master was the only thing changed
			                            sm.SetVolume(SoundLibrary.i.themeMusic, 1 * MatchSettings.MUSIC_VOLUME * MatchSettings.MASTER_VOLUME);
							
										break;
							
								case 1:		// Music Volume
										
										if(MatchSettings.MUSIC_VOLUME > 0.05f)
											MatchSettings.MUSIC_VOLUME -= 0.1f;
										
										menus[1].buttons[1].GetComponent<tk2dSprite>().SetSprite("settingsSlider/" + ((int)(MatchSettings.MUSIC_VOLUME * 10)));
										
										sm.SetVolume(SoundLibrary.i.themeMusic, 1 * MatchSettings.MUSIC_VOLUME * MatchSettings.MASTER_VOLUME);
							
										break;
											
								case 2:		// SFX Volume
										
										// No SetVolume call here; the new SFX level is used by the
										// next PlayClip that passes MatchSettings.SFX_VOLUME.
										if(MatchSettings.SFX_VOLUME > 0.05f)
											MatchSettings.SFX_VOLUME -= 0.1f;
										
										menus[1].buttons[2].GetComponent<tk2dSprite>().SetSprite("settingsSlider/" + ((int)(MatchSettings.SFX_VOLUME * 10)));
							
										break;
							} 
						}
						else if(joystickRightWasPressed)
						{
							switch(menus[1].selectedIndex)
							{
								case 0:		// Master Volume
										
										if(MatchSettings.MASTER_VOLUME < 0.95f)
											MatchSettings.MASTER_VOLUME += 0.1f;
										
										menus[1].buttons[0].GetComponent<tk2dSprite>().SetSprite("settingsSlider/" + ((int)(MatchSettings.MASTER_VOLUME * 10)));
										
										sm.SetVolume(SoundLibrary.i.themeMusic, 1 * MatchSettings.MUSIC_VOLUME * MatchSettings.MASTER_VOLUME);
							
										break;
							
								case 1:		// Music Volume
										
										if(MatchSettings.MUSIC_VOLUME < 0.95f)
											MatchSettings.MUSIC_VOLUME += 0.1f;
										
										menus[1].buttons[1].GetComponent<tk2dSprite>().SetSprite("settingsSlider/" + ((int)(MatchSettings.MUSIC_VOLUME * 10)));
										
										sm.SetVolume(SoundLibrary.i.themeMusic, 1 * MatchSettings.MUSIC_VOLUME * MatchSettings.MASTER_VOLUME);
							
										break;
											
								case 2:		// SFX Volume
										
										if(MatchSettings.SFX_VOLUME < 0.95f)
											MatchSettings.SFX_VOLUME += 0.1f;
										
										menus[1].buttons[2].GetComponent<tk2dSprite>().SetSprite("settingsSlider/" + ((int)(MatchSettings.SFX_VOLUME * 10)));
							
										break;
							}
						}
						else if(InControl.InputManager.ActiveDevice.Action2.WasPressed)
						{
			    			// Save the settings
			    			PlayerPrefs.SetFloat("MASTER_VOLUME", MatchSettings.MASTER_VOLUME);
						    PlayerPrefs.SetFloat("MUSIC_VOLUME", MatchSettings.MUSIC_VOLUME);
						    PlayerPrefs.SetFloat("SFX_VOLUME", MatchSettings.SFX_VOLUME);
			    			PlayerPrefs.Save();
						
							sm.PlayClip(SoundLibrary.i.menuClose, false, 1 * MatchSettings.SFX_VOLUME);
								
							// Main menu is enabled before the slide; disableMenu(1) turns settings
							// off when it ends.
							menus[0].enabled = true;
								
							// Disable current menu after slide animation
							iTween.MoveTo(menus[1].gameObject, iTween.Hash("position", new Vector3(0, 55), "time", 0.2f, "easetype", iTween.EaseType.easeInOutExpo, "oncomplete", "disableMenu", "oncompleteparams", 1, "oncompletetarget", this.gameObject));
						}
						
						break;
                #endregion

                #region Mode Select
                // Mode select: selectorTwo tracks the row, Action2 returns to the main menu,
                // Action1 loads the chosen mode's options.
                case 2:
						showSelector = false;
						showSelectorTwo = true;
					
                        // Small Menu Green Box Selector
                        selectorTwo.transform.position = new Vector2(-41.9f, menus[2].buttons[menus[2].selectedIndex].transform.position.y);
					
						// Slides back to x 0; disableMenu(2) then disables mode select.
						if(InControl.InputManager.ActiveDevice.Action2.WasPressed)
						{
							sm.PlayClip(SoundLibrary.i.back, false, 1 * MatchSettings.SFX_VOLUME);
                            
							menus[0].enabled = true;
							menus[0].gameObject.SetActive(true);
							
							// Disable current menu after slide animation
							iTween.MoveTo(movingMenus, iTween.Hash("position", new Vector3(0, 0), "time", 0.2f, "easetype", iTween.EaseType.easeInOutExpo, "oncomplete", "disableMenu", "oncompleteparams", 2, "oncompletetarget", this.gameObject));
						}
				    	else if(InControl.InputManager.ActiveDevice.Action1.WasPressed)
					    {
						    sm.PlayClip(SoundLibrary.i.selectMenu, false, 1 * MatchSettings.SFX_VOLUME);
						    
						    // The mode select row index is the game mode number, 0 to 3, used for
						    // every key prefix such as "0_" and "1_".
						    MatchSettings.gameMode = menus[2].selectedIndex;
						    PlayerPrefs.SetInt("MODE_SELECT_MENU_INDEX", MatchSettings.gameMode);
						    
						    // Load the appropriate menu options
						    switch(MatchSettings.gameMode)
						    {
						    	// Classic: rebuilds button sprites and MatchSettings from the
						    	// saved victory type, limit, team mode and friendly fire.
						    	case 0:
						    		menus[3].buttons = classicButtons;
						    		
						    		int victoryOption = PlayerPrefs.GetInt("0_IS_TIME_LIMIT");
							
							    	// Update victory settings on main menu
							    	classicButtons[0].GetComponent<tk2dSprite>().SetSprite(victoryType[victoryOption]);
							    	// Index 0 means a point limit and 1 a time limit; the second
							    	// button shows whichever limit applies.
							    	switch(victoryOption)
							    	{
							    		case 0:
							    			MatchSettings.isTimeLimit = false;
											victoryOption = PlayerPrefs.GetInt("0_POINT_LIMIT");
							
									    	classicButtons[1].GetComponent<tk2dSprite>().SetSprite(pointLimit[victoryOption]);
									    	// Index to point limit: 0 is 5, 1 is 10, 2 is 20, 3 is
									    	// 30, 4 is 50.
									    	switch(victoryOption)
									    	{
									    		case 0:
													MatchSettings.pointLimit = 5;
									    			break;
									    		case 1:
													MatchSettings.pointLimit = 10;
									    			break;
							    				case 2:
													MatchSettings.pointLimit = 20;
							    					break;
							    				case 3:
													MatchSettings.pointLimit = 30;
													break;
												case 4:
													MatchSettings.pointLimit = 50;
													break;
									    	}
									    	
									    	break;
							    		case 1:
							    			MatchSettings.isTimeLimit = true;
											victoryOption = PlayerPrefs.GetInt("0_TIME_LIMIT");
							
									    	classicButtons[1].GetComponent<tk2dSprite>().SetSprite(timeLimit[victoryOption]);
									    	// Index to match length: 0 is 60, 1 is 90, 2 is 150, 3
									    	// is 300, 4 is 600.
									    	switch(victoryOption)
									    	{
									    		case 0:
													MatchSettings.matchLength = 60;
									    			break;
									    		case 1:
													MatchSettings.matchLength = 90;
									    			break;
							    				case 2:
													MatchSettings.matchLength = 150;
							    					break;
							    				case 3:
													MatchSettings.matchLength = 300;
													break;
												case 4:
													MatchSettings.matchLength = 600;
													break;
									    	}
									    	
									    	break;
							    	}
							
							        int modeOption = PlayerPrefs.GetInt("0_MODE");
							
							        classicButtons[2].GetComponent<tk2dSprite>().SetSprite(mode[modeOption]);
							        switch(modeOption)
							    	{
							    		case 0:
							    			MatchSettings.isTeams = false;
							
									    	// Friendly fire is only shown in teams mode; hidden
									    	// buttons are skipped by the selection logic in case
									    	// 3.
									    	classicButtons[4].gameObject.SetActive(false);
									    	
									    	break;
							    		case 1:
							    			MatchSettings.isTeams = true;
							
									    	classicButtons[4].gameObject.SetActive(true);
									    	
									    	break;
							    	}
							
							    	int friendlyFireOption = PlayerPrefs.GetInt("0_FRIENDLY_FIRE");
							
							        classicButtons[4].GetComponent<tk2dSprite>().SetSprite(friendlyFire[friendlyFireOption]);
							        switch(friendlyFireOption)
							    	{
							    		case 0:
							    			MatchSettings.friendlyFire = false;
							
									    	break;
							    		case 1:
							    			MatchSettings.friendlyFire = true;
							
									    	break;
							    	}
						    		
						    		break;
						    		
						    	case 1:
						    		menus[3].buttons = holdTheTomeButtons;
						    		
						    		// Hold the tome uses the length index; its mode and friendly
						    		// fire follow the classic pattern on buttons 1 and 3.
						    		int lengthOption = PlayerPrefs.GetInt("1_LENGTH");
							
							    	holdTheTomeButtons[0].GetComponent<tk2dSprite>().SetSprite(length[lengthOption]);
							    	
							    	// Stored as the raw index, 0 to 3, with no mapping to a value
							    	// here.
							    	MatchSettings.ctfMatchLength = lengthOption;
							
							        modeOption = PlayerPrefs.GetInt("1_MODE");
							
							        holdTheTomeButtons[1].GetComponent<tk2dSprite>().SetSprite(mode[modeOption]);
							        switch(modeOption)
							    	{
							    		case 0:
							    			MatchSettings.isTeams = false;
							
									    	holdTheTomeButtons[3].gameObject.SetActive(false);
									    	
									    	break;
							    		case 1:
							    			MatchSettings.isTeams = true;
							
									    	holdTheTomeButtons[3].gameObject.SetActive(true);
									    	
									    	break;
							    	}
							
							    	friendlyFireOption = PlayerPrefs.GetInt("1_FRIENDLY_FIRE");
							
							        holdTheTomeButtons[3].GetComponent<tk2dSprite>().SetSprite(friendlyFire[friendlyFireOption]);
							        switch(friendlyFireOption)
							    	{
							    		case 0:
							    			MatchSettings.friendlyFire = false;
							
									    	break;
							    		case 1:
							    			MatchSettings.friendlyFire = true;
							
									    	break;
							    	}
						    		
						    		break;
						    		
						    	case 2:
						    		// Survivor stores lives in pointLimit: 0 is 3, 1 is 5, 2 is
						    		// 10, 3 is 20, 4 is 50.
						    		menus[3].buttons = survivorButtons;
						    		
						    		lengthOption = PlayerPrefs.GetInt("2_LIVES");
							
							    	survivorButtons[0].GetComponent<tk2dSprite>().SetSprite(lives[lengthOption]);
							    	switch(lengthOption)
							    	{
							    		case 0:
											MatchSettings.pointLimit = 3;
							    			break;
							    		case 1:
											MatchSettings.pointLimit = 5;
							    			break;
				    					case 2:
											MatchSettings.pointLimit = 10;
				    						break;
				    					case 3:
											MatchSettings.pointLimit = 20;
											break;
										case 4:
											MatchSettings.pointLimit = 50;
											break;
							    	}
						    		
						    		break;
						    		
						    	case 3:
						    		// Fig of power only restores its length index.
						    		menus[3].buttons = figOfPowerButtons;
						    		
						    		lengthOption = PlayerPrefs.GetInt("3_LENGTH");
							
							    	figOfPowerButtons[0].GetComponent<tk2dSprite>().SetSprite(length[lengthOption]);
							    	
							    	MatchSettings.ctfMatchLength = lengthOption;
						    		
						    		break;
						    }
						    
						    // Load the appropriate powerups
						    tk2dSprite[] powerUpSprites;
						    // The powerup button sits at a different position in each mode's
						    // array, so this picks its sprite list.
						    switch(MatchSettings.gameMode)
						    {
						    	case 0:
						    		powerUpSprites = classicButtons[3].GetComponent<PowerupsScript>().sprites;
						    		break;
						    	case 1:
						    		powerUpSprites = holdTheTomeButtons[2].GetComponent<PowerupsScript>().sprites;
						    		break;
						    	case 2:
						    		powerUpSprites = survivorButtons[1].GetComponent<PowerupsScript>().sprites;
						    		break;
						    	default:
						    		powerUpSprites = figOfPowerButtons[1].GetComponent<PowerupsScript>().sprites;
						    		break;
						    }
						    
						    // A saved 0 marks a powerup off; its sprite name has every "1"
						    // replaced by "2" to show the off frame.
						    for(int i = 0; i < 3; i++)
						    {
						        if(PlayerPrefs.GetInt(MatchSettings.gameMode + "_POWERUPS_" + i) == 1)
						        {
						            MatchSettings.powerUps[i] = true;
						        }
						        else
						        {
						            MatchSettings.powerUps[i] = false;
						            powerUpSprites[i].SetSprite(powerUpSprites[i].CurrentSprite.name.Replace("1", "2"));
						        }
						    }
						    
					        // The mode's own button object is shown before the slide and hidden by
					        // disableMenu(3) when leaving.
					        gameModeButtons[MatchSettings.gameMode].SetActive(true);
						    menus[3].enabled = true;
						    menus[3].gameObject.SetActive(true);
						    // Slides from -100 to -200; the completion hands index 2 to
						    // disableMenu so mode select is disabled.
						    iTween.MoveTo(movingMenus, iTween.Hash("position", new Vector3(-200, 0), "time", 0.2f, "easetype", iTween.EaseType.easeInOutExpo, "oncomplete", "disableMenu", "oncompleteparams", 2, "oncompletetarget", this.gameObject));
					    }
						
						// Runs every frame the screen is active, so the title sprite and
						// selectorTwo's child offset follow the highlighted mode.
						switch(menus[2].selectedIndex)
					    {
						    case 0:
								selectorTwo.transform.GetChild(0).localPosition = new Vector2(25.5f, 0);
								
								modeText.SetSprite("classicText");
						        
						        break;
						    case 1:
								selectorTwo.transform.GetChild(0).localPosition = new Vector2(40.5f, 0);
								
								modeText.SetSprite("holdTheTomeText");
						        
						        break;
						    case 2:
								selectorTwo.transform.GetChild(0).localPosition = new Vector2(29, 0);
                            
								modeText.SetSprite("survivorText");
						        
						        break;
						    case 3:
								selectorTwo.transform.GetChild(0).localPosition = new Vector2(35.75f, 0);
                               
								modeText.SetSprite("figOfPowerText");
						        
						        break;
					    }

						break;
                #endregion

                #region Respective Modes
						// Mode options: keeps selection off hidden buttons, places selectorTwo,
						// handles Back, then runs the active mode's rows.
						case 3:

						showSelector = false;
						// selectorTwo stays hidden after accept until disableMenu resets
						// disableSelectorTwo.
						showSelectorTwo = !disableSelectorTwo;

                        #region Automatic Enabled/Disabled Buttons
                        // Make sure the selected button is not disabled
                        // Locked settings will automatically disable the buttons
                        // (move up if the game mode menu is moving down)
                        // (move down if the game mode menu is moving up)
                        if (!menus[3].buttons[menus[3].selectedIndex].gameObject.activeSelf)
						{
						    // Moves one step per frame, so a selection landing on a hidden row,
						    // like classic friendly fire in FFA, reaches an active neighbour
						    // within a frame or two.
						    if(menus[3].fromNorth)
                            {
							    menus[3].selectedIndex ++;
                            }
						    else
                            {
							    menus[3].selectedIndex --;
                            }
						}
                        #endregion

                        #region Setting the Selectors Position
                        // Selector follows the row with a 0.1 upward offset.
                        Vector2 selectorPos = new Vector2(0, menus[3].buttons[menus[3].selectedIndex].transform.position.y + 0.1f);
					
					    // The last button gets a narrower selector: x -12 with child at 24 instead
					    // of x -22 with child at 44.
					    if(menus[3].selectedIndex == menus[3].buttons.Length - 1)
					    {
						    selectorPos.x = -12;
						    selectorTwo.transform.GetChild(0).localPosition = new Vector2(24, 0);
					    }
					    else
					    {
						    selectorPos.x = -22;
						    selectorTwo.transform.GetChild(0).localPosition = new Vector2(44, 0);
					    }

				    	selectorTwo.transform.position = selectorPos;
                        #endregion

                        #region Button Functionality
                        // Back only works when the strip rests exactly at -200, so it is ignored
                        // while the strip is sliding on toward the join screens.
                        if(movingMenus.transform.position.x == -200)
					    {
						    if(InControl.InputManager.ActiveDevice.Action2.WasPressed)
						    {
                            	// Undoes the parenting made in acceptButtonClicked.
                            	GameObject.FindGameObjectWithTag("Tips").transform.parent = null;
								
								sm.PlayClip(SoundLibrary.i.back, false, 1 * MatchSettings.SFX_VOLUME);
                            
							    menus[2].enabled = true;
						        menus[2].gameObject.SetActive(true);
							
							    // Disable current menu after slide animation
							    iTween.MoveTo(movingMenus, iTween.Hash("position", new Vector3(-100, 0), "time", 0.2f, "easetype", iTween.EaseType.easeInOutExpo, "oncomplete", "disableMenu", "oncompleteparams", 3, "oncompletetarget", this.gameObject));
						    }
					    }
						
						// Set only on a mode's powerup row, then written to that row's
						// PowerupsScript.enabled so it reacts only while highlighted.
						bool showPower = false;
						
						switch(MatchSettings.gameMode)
						{
							case 0:
							
							switch (menus[3].selectedIndex)
							{
								case 0:     // Victory Type
											
											// Each row acts only on a left or right tick;
											// updateStandardSetting cycles the sprite and returns
											// the new index to save.
											if(settingKeyPushed())
											{
												int buttonOption = updateStandardSetting(0, ref victoryType);
												// Switching victory type also swaps the limit button
												// sprite and MatchSettings to the limit saved for
												// the new type.
												PlayerPrefs.SetInt("0_IS_TIME_LIMIT", buttonOption);
												
												switch(buttonOption)
												{
													case 0:		// Point Limit
																MatchSettings.isTimeLimit = false;
															
                                                                // Switching the victory type shows the limit saved
                                                                // for the new type; it is saved only when the limit
                                                                // row itself is changed.
                                                                buttonOption = PlayerPrefs.GetInt("0_POINT_LIMIT");
                                                                classicButtons[1].GetComponent<tk2dSprite>().SetSprite(pointLimit[buttonOption]);
												                // Set to the new option
													            switch(buttonOption)
													            {
													            	case 0:
					                                                    MatchSettings.pointLimit = 5;
													            	    break;
													            	case 1:
					                                                    MatchSettings.pointLimit = 10;
													            	    break;
				                                                    case 2:
					                                                    MatchSettings.pointLimit = 20;
				                                                        break;
				                                                    case 3:
					                                                    MatchSettings.pointLimit = 30;
					                                                    break;
					                                                case 4:
					                                                    MatchSettings.pointLimit = 50;
					                                                    break;
													            }
													            														            
													            break;
													case 1:		// Time Limit
																MatchSettings.isTimeLimit = true;
															
															    buttonOption = PlayerPrefs.GetInt("0_TIME_LIMIT");
															    classicButtons[1].GetComponent<tk2dSprite>().SetSprite(timeLimit[buttonOption]);
												                // Set to the new option
													            switch(buttonOption)
													            {
													            	case 0:
					                                                    MatchSettings.matchLength = 60;
													            	    break;
													            	case 1:
					                                                    MatchSettings.matchLength = 90;
													            	    break;
				                                                    case 2:
					                                                    MatchSettings.matchLength = 150;
				                                                        break;
				                                                    case 3:
					                                                    MatchSettings.matchLength = 300;
					                                                    break;
					                                                case 4:
					                                                    MatchSettings.matchLength = 600;
					                                                    break;
													            }
													            
													            break;
												}
											}
											
											break;
								case 1:     // Time Limit

											// Row 1 edits the time limit or the point limit,
											// whichever victory type is active, using the same two
											// mappings as above.
											if(MatchSettings.isTimeLimit)
											{
										    	if(settingKeyPushed())
												{
										    		int buttonOption = updateStandardSetting(1, ref timeLimit);
										    	
										    		PlayerPrefs.SetInt("0_TIME_LIMIT", buttonOption);
										    	
											        // Set to the new option
											        switch(buttonOption)
											        {
											        	case 0:
					                                        MatchSettings.matchLength = 60;
											        	    break;
											        	case 1:
					                                        MatchSettings.matchLength = 90;
											        	    break;
				                                        case 2:
					                                        MatchSettings.matchLength = 150;
				                                            break;
				                                        case 3:
					                                        MatchSettings.matchLength = 300;
					                                        break;
					                                    case 4:
					                                        MatchSettings.matchLength = 600;
					                                        break;
											        }
												}
											}
											else
											{
												if(settingKeyPushed())
												{
													int buttonOption = updateStandardSetting(1, ref pointLimit);
												
										    		PlayerPrefs.SetInt("0_POINT_LIMIT", buttonOption);
												
											        // Set to the new option
											        switch(buttonOption)
											        {
											        	case 0:
					                                        MatchSettings.pointLimit = 5;
											        	    break;
											        	case 1:
					                                        MatchSettings.pointLimit = 10;
											        	    break;
				                                        case 2:
					                                        MatchSettings.pointLimit = 20;
				                                            break;
				                                        case 3:
					                                        MatchSettings.pointLimit = 30;
					                                        break;
					                                    case 4:
					                                        MatchSettings.pointLimit = 50;
					                                        break;
											        }
												}
											}
											
											break;
								case 2:     // Mode
										
										if(settingKeyPushed())
										{
											int buttonOption = updateStandardSetting(2, ref mode);
											
								    		PlayerPrefs.SetInt("0_MODE", buttonOption);
												
											switch(buttonOption)
											{
												case 0:
													MatchSettings.isTeams = false;
												
													classicButtons[4].gameObject.SetActive(false);
													break;
													
												case 1:
													MatchSettings.isTeams = true;
												
													classicButtons[4].gameObject.SetActive(true);
													break;
											}
										}
								
										break;
								// Classic row 3 is the powerups row; left and right there are left
								// to PowerupsScript.
								case 3:     showPower = true;
											
								
											break;
								case 4:     // Friendly Fire
										
										if(settingKeyPushed())
										{
											int buttonOption = updateStandardSetting(4, ref friendlyFire);
											
								    		PlayerPrefs.SetInt("0_FRIENDLY_FIRE", buttonOption);
												
											// Set to the new option
											switch(buttonOption)
											{
												case 0:
													MatchSettings.friendlyFire = false;
												
													break;
													
												case 1:
													MatchSettings.friendlyFire = true;
												
													break;
											}
										}
											
										break;
								
								default:

		                                    // Any row past the settings is the accept button in
		                                    // this mode.
		                                    if(InControl.InputManager.ActiveDevice.Action1.WasPressed)
	                                        {
	                                            acceptButtonClicked();
	                                        }

	                                            break;
							}

                            // Classic powerups live at button 3, hold the tome at 2, survivor and
                            // fig of power at 1, matching the lists in mode select.
                            menus[3].buttons[3].GetComponent<PowerupsScript>().enabled = showPower;
                            
                            break;



							case 1:
						
							// Forced each frame because this mode has no victory type row.
							MatchSettings.isTimeLimit = false;
						
							switch (menus[3].selectedIndex)
							{
								case 0:     // Match Length
											
											if(settingKeyPushed())
											{
												int buttonOption = updateStandardSetting(0, ref length);
											
									    		PlayerPrefs.SetInt("1_LENGTH", buttonOption);
													
												MatchSettings.ctfMatchLength = buttonOption;
											}
											
											break;
								case 1:     // Mode
										
										if(settingKeyPushed())
										{
											int buttonOption = updateStandardSetting(1, ref mode);
											
								    		PlayerPrefs.SetInt("1_MODE", buttonOption);
												
											switch(buttonOption)
											{
												case 0:
													MatchSettings.isTeams = false;
													holdTheTomeButtons[3].gameObject.SetActive(false);
													break;
												case 1:
													MatchSettings.isTeams = true;
													holdTheTomeButtons[3].gameObject.SetActive(true);
													
													break;
											}
										}
										
										break;
								case 2:     showPower = true;
											
								
											break;
								case 3:     // Friendly Fire
										
										// Called every frame this row is selected; without a tick
										// the index is unchanged, so the same value is saved
										// again.
										int buttonOption3 = updateStandardSetting(3, ref friendlyFire);
											
								        PlayerPrefs.SetInt("1_FRIENDLY_FIRE", buttonOption3);
											
										// Set to the new option
										switch(buttonOption3)
										{
											case 0:
												MatchSettings.friendlyFire = false;
												
												break;
												
											case 1:
												MatchSettings.friendlyFire = true;
												
												break;
										}
											
										break;
								
								default:
                                            if(InControl.InputManager.ActiveDevice.Action1.WasPressed)
	                                        {
	                                            acceptButtonClicked();
	                                        }
	
	                                            break;
							}

                            menus[3].buttons[2].GetComponent<PowerupsScript>().enabled = showPower;
                            
							break;



							// Survivor has no team or time options, so both flags are forced off
							// each frame.
							case 2:
						
							MatchSettings.isTimeLimit = false;
							MatchSettings.isTeams = false;
						
							switch (menus[3].selectedIndex)
							{
								case 0:     // Lives
											
											if(settingKeyPushed())
											{
												// Same lives mapping as the mode select load: index
												// to 3, 5, 10, 20 or 50 in pointLimit.
												int buttonOption = updateStandardSetting(0, ref lives);
											
									    		PlayerPrefs.SetInt("2_LIVES", buttonOption);
												
												// Set to the new option
										        switch(buttonOption)
										        {
										        	case 0:
					                                    MatchSettings.pointLimit = 3;
										        	    break;
										        	case 1:
					                                    MatchSettings.pointLimit = 5;
										        	    break;
			                                        case 2:
					                                    MatchSettings.pointLimit = 10;
			                                            break;
			                                        case 3:
					                                    MatchSettings.pointLimit = 20;
					                                    break;
					                                case 4:
					                                    MatchSettings.pointLimit = 50;
					                                    break;
										        }
											}
											
											break;
								case 1:     showPower = true;
											
								
											break;
								default:

		                                    if(InControl.InputManager.ActiveDevice.Action1.WasPressed)
	                                        {
	                                            acceptButtonClicked();
	                                        }
	
	                                            break;
							}

                            menus[3].buttons[1].GetComponent<PowerupsScript>().enabled = showPower;
                            break;



							// Fig of power has only length and powerups rows before accept.
							case 3:
						
							MatchSettings.isTimeLimit = false;
							MatchSettings.isTeams = false;
						
							switch (menus[3].selectedIndex)
							{
								case 0:     // Time of match
											
											if(settingKeyPushed())
											{
												int buttonOption = updateStandardSetting(0, ref length);
											
									    		PlayerPrefs.SetInt("3_LENGTH", buttonOption);
												
												MatchSettings.ctfMatchLength = buttonOption;
											}
											
											break;
								case 1:     showPower = true;
											
								
											break;
								default:
                                            if(InControl.InputManager.ActiveDevice.Action1.WasPressed)
	                                        {
	                                            acceptButtonClicked();
	                                        }
	
	                                            break;
							}

                            menus[3].buttons[1].GetComponent<PowerupsScript>().enabled = showPower;
                            break;
						}
                        #endregion
						
						break;
                #endregion
            }

            // Selectors are shown only for the single active screen; the else branch hides both
            // during slides.
            selector.SetActive(showSelector);
			selectorTwo.SetActive(showSelectorTwo);
		}
		else
		{
			selector.SetActive(false);
			selectorTwo.SetActive(false);
		}
	}
    #endregion

    #region Functions
    /// <summary>
    /// iTween oncomplete target; index names the screen to turn off once its slide ends.
    /// </summary>
    void disableMenu(int index)
	{
		switch(index)
		{
			// Only the MenuManager is disabled; the main menu object stays active so it is visible
			// at x 0 when returning.
			case 0:
					menus[0].enabled = false;
				
					break;
			
			case 1:
					menus[1].enabled = false;
				
					menus[1].gameObject.SetActive(false);
				
					break;
					
			case 2:
					menus[2].enabled = false;
				
					menus[2].gameObject.SetActive(false);
				
					break;
					
			case 3:
					// Read before gameMode can change, so the same mode button shown in mode
					// select is hidden.
					gameModeButtons[MatchSettings.gameMode].SetActive(false);
					
					menus[3].enabled = false;
					
					menus[3].gameObject.SetActive(false);
					
					// Only turn on the join menus when moving forward past the mode menu
					if(movingMenus.transform.position.x < -200)
					{
				    	// Accept slides to -300 and Back slides to -100, so only the accept path
				    	// enables the join scripts and shows selectorTwo again.
				    	disableSelectorTwo = false;
						
						menus[4].transform.GetComponent<FFAJoinScript>().enabled = true;
						
						menus[5].transform.GetComponent<TeamJoinScript>().enabled = true;
					}
				
					break;
			
			// Indices 4 and 5 hide a join screen; neither is passed by any call in this class.
			case 4:
					disableSelectorTwo = false;
				
					menus[4].gameObject.SetActive(false);
				
					break;
			
			case 5:
					disableSelectorTwo = false;
				
					menus[5].gameObject.SetActive(false);
				
					break;
		}
	}
	
	// Functions for the settings pages because a lot of them are similar
	
	// Updates the current option to the other option
	int updateStandardSetting(int buttonIndex, ref string[] spriteList)
	{
		// Works on menus[3] only; buttonIndex is the row whose sprite shows the current option.
		tk2dSprite buttonSprite = menus[3].buttons[buttonIndex].GetComponent<tk2dSprite>();
		
		// Find what sprite should be next
		int setting = System.Array.FindIndex(spriteList, x => x.Contains(buttonSprite.CurrentSprite.name));
		
		// FindIndex matches the first entry containing the current sprite name; if none matches it
		// gives -1, which the wrap below turns into the last entry or, after a right tick, into 0.
		if(joystickLeftWasPressed)
			setting --;
		else if(joystickRightWasPressed)
			setting ++;
		
		// Wraps both ways; with mode's two entries, a right tick from 1 gives 2, which wraps to 0.
		if(setting < 0)
			setting = spriteList.Length - 1;
		else if(setting >= spriteList.Length)
			setting = 0;
		
		buttonSprite.SetSprite(spriteList[setting]);

		return setting;
	}
	
	/// <summary>
	/// True only on a frame where a left or right repeat tick fired.
	/// </summary>
	bool settingKeyPushed()
	{
		if(joystickLeftWasPressed || joystickRightWasPressed)
			return true;
		else
			return false;
	}

    /// <summary>
    /// Leaves mode options for the join screen that fits the team setting and slides the strip
    /// there.
    /// </summary>
    void acceptButtonClicked()
    {
        // Parents the tips to menus[3]; Back on the options screen clears this parent.
        GameObject.FindGameObjectWithTag("Tips").transform.parent = menus[3].transform;

        // Exactly one join screen is active: menus[5] for teams, menus[4] otherwise.
        if(MatchSettings.isTeams)
        {
            menus[5].gameObject.SetActive(true);
            menus[4].gameObject.SetActive(false);
        }
        else
        {
            menus[5].gameObject.SetActive(false);
            menus[4].gameObject.SetActive(true);
        }

        sm.PlayClip(SoundLibrary.i.selectMenu, false, 1 * MatchSettings.SFX_VOLUME);

        // Slides from -200 to -300; disableMenu(3) then sees x below -200 and enables the join
        // scripts.
        iTween.MoveTo(movingMenus, iTween.Hash("position", new Vector3(-300, 0), "time", 0.2f, "easetype", iTween.EaseType.easeInOutExpo, "oncomplete", "disableMenu", "oncompleteparams", 3, "oncompletetarget", this.gameObject));

        // Hides selectorTwo during the slide until disableMenu clears the flag.
        disableSelectorTwo = true;
    }
    #endregion
}
