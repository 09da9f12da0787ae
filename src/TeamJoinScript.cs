/*
 * Runs the join and team screen for up to six devices. Action1 on a device that has not joined
 * puts it in the first free slot of MatchSettings.players. Each player then moves their orb
 * between positions -1 (mage), 0 (undecided) and 1 (rogue), one tweened move at a time. A player
 * counts as teamed when a move ends on a side. Start mode is offered once every joined player is
 * teamed and both sides have someone, and any joined player's Menu button then loads map
 * selection. Joining, leaving a side, removal or device detach withdraws start mode when the
 * screen is no longer ready.
 */
using UnityEngine;
using InControl;

public class TeamJoinScript : MonoBehaviour {

	SoundManager sm;
	public GameObject[] playerOrbs;

	MainMenuScript mmScript;

	public GameObject pressStartToContinue;
	public GameObject pressAToJoin;

	/// <summary>
	/// These per-slot arrays hold six entries, indexed the same way as MatchSettings.players.
	/// </summary>
	bool[] movementInProgress;
	/// <summary>
	/// -1 is the mage side, 0 the middle and 1 the rogue side; the orb's target x is the position
	/// times 16.
	/// </summary>
	int[] currentPositions;
	bool[] isTeamedUp;

	bool startMode = false;

	// Use this for initialization
	void Start () {
		sm = SoundManager.GetSingleton();
		mmScript = Camera.main.GetComponent<MainMenuScript>();
	}

	void OnEnable() {
		// The handler is added on enable and removed on disable, so detaches are handled only
		// while the screen is active.
		InputManager.OnDeviceDetached += handleDetach;

		// Every enable starts from fresh arrays, so players must join again each time the screen
		// opens.
		MatchSettings.players = new InputDevice[6];
		MatchSettings.isMageArray = new bool[6];
		movementInProgress = new bool[6];
		currentPositions = new int[6];
		isTeamedUp = new bool[6];
		startMode = false;
	}

	void OnDisable() {
		InputManager.OnDeviceDetached -= handleDetach;

		for (int i = 0; i < 6; i++) {
			disconnect(i);
		}
	}
	
	// Update is called once per frame
	void Update () {
		InputDevice id = InputManager.ActiveDevice;

		// Only devices that have not joined act here: Action1 joins and Action2 leaves the screen.
		// A joined device's Action2 removes that player in the loop below instead.
		if (id.Action1.WasPressed && !containsDevice(id)) {
			addPlayer(id);
		}
		else if (id.Action2.WasPressed && !containsDevice(id)) {
			goBack();
		}

		for (int i = 0; i < 6; i++) {
			if (MatchSettings.players[i] != null) {
				// movementInProgress blocks new moves until onMoveComplete runs, and the bounds
				// keep the position within -1 to 1.
				if (MatchSettings.players[i].Direction.Left.WasPressed && !movementInProgress[i] && currentPositions[i] > -1) {
					moveLeft(i);
				}
				else if (MatchSettings.players[i].Direction.Right.WasPressed && !movementInProgress[i] && currentPositions[i] < 1) {
					moveRight(i);
				}

				// Removal takes priority over Menu when a player presses both in the same frame.
				if (MatchSettings.players[i].Action2.WasPressed) {
					removePlayer(i);
				}
				else if (startMode && MatchSettings.players[i].MenuWasPressed) {
					startMapSelection();
				}
			}
		}
	}

	void handleDetach(InputDevice id) {
		if (containsDevice(id)) {
			for (int i = 0; i < 6; i++) {
				// Devices are matched by GetHashCode, the same test containsDevice uses.
				if (MatchSettings.players[i] != null && MatchSettings.players[i].GetHashCode() == id.GetHashCode()) {
					removePlayer(i);
				}
			}
		}
	}

	void moveLeft(int playerNum) {
		movementInProgress[playerNum] = true;

		// Leaving the middle sets the side as soon as the move starts, but the player counts as
		// teamed only when the move ends.
		if (currentPositions[playerNum] == 0) {
			MatchSettings.isMageArray[playerNum] = true;
			connect(playerNum);
		}
		else if (currentPositions[playerNum] == 1) {
			isTeamedUp[playerNum] = false;
			if (startMode && !isReadyToStart()) {
				disableStartMode();
			}
		}

		currentPositions[playerNum]--;
		// The move target is position times 16, so -1 goes to x -16. The slot number is passed to
		// onMoveComplete so the right player is finished.
		iTween.MoveTo(playerOrbs[playerNum], iTween.Hash("name", "orbMovement", "x", currentPositions[playerNum] * 16f, "time", .2f, "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "onMoveComplete", "oncompletetarget", gameObject, "oncompleteparams", playerNum));
	}

	void moveRight(int playerNum) {
		movementInProgress[playerNum] = true;

		if (currentPositions[playerNum] == 0) {
			MatchSettings.isMageArray[playerNum] = false;
			connect(playerNum);
		}
		else if (currentPositions[playerNum] == -1) {
			isTeamedUp[playerNum] = false;
			if (startMode && !isReadyToStart()) {
				disableStartMode();
			}		}

		currentPositions[playerNum]++;
		iTween.MoveTo(playerOrbs[playerNum], iTween.Hash("name", "orbMovement", "x", currentPositions[playerNum] * 16f, "time", .2f, "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "onMoveComplete", "oncompletetarget", gameObject, "oncompleteparams", playerNum));
	}

	void onMoveComplete(int playerNum) {
		// Back in the middle the orb shows its plain sprite and stops spinning; isMageArray keeps
		// its last side.
		switch (currentPositions[playerNum]) {
		case 0:
			tk2dSprite tempSprite = playerOrbs[playerNum].GetComponent<tk2dSprite>();
			tempSprite.SetSprite("p" + (playerNum + 1));
			playerOrbs[playerNum].rigidbody2D.angularVelocity = 0;
			playerOrbs[playerNum].rigidbody2D.rotation = 0;
			break;
		case 1:
			MatchSettings.isMageArray[playerNum] = false;
			isTeamedUp[playerNum] = true;
			colorOrb(playerNum);
			break;
		case -1:
			MatchSettings.isMageArray[playerNum] = true;
			isTeamedUp[playerNum] = true;
			colorOrb(playerNum);
			break;
		}

		// Readiness is checked after each arrival, so the last player to reach a side turns start
		// mode on.
		if (!startMode && isReadyToStart()) {
			enableStartMode();
		}

		movementInProgress[playerNum] = false;
	}

	void colorOrb(int i) {
		string team = "m";

		// Rogues spin at 750 and mages at -750. The sprite name carries slot and team, for example
		// "p3 m projectile" for slot 2 as a mage.
		if (!MatchSettings.isMageArray[i]) {
			team = "r";
			playerOrbs[i].rigidbody2D.angularVelocity = 750;
		}
		else {
			playerOrbs[i].rigidbody2D.angularVelocity = -750;
		}

		tk2dSprite tempSprite = playerOrbs[i].GetComponent<tk2dSprite>();
		tempSprite.SetSprite("p" + (i + 1) + " " + team + " projectile");
	}

	/// <summary>
	/// Shows a joined orb fully opaque with its trail and no spin; the team sprite and spin come
	/// later from colorOrb.
	/// </summary>
	void connect(int i) {
		playerOrbs[i].GetComponent<JoesTrailRenderer>().enabled = true;
		playerOrbs[i].rigidbody2D.angularVelocity = 0;
		playerOrbs[i].rigidbody2D.rotation = 0;
		playerOrbs[i].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
	}

	void disconnect(int i) {
		isTeamedUp[i] = false;
		playerOrbs[i].GetComponent<JoesTrailRenderer>().enabled = false;
		playerOrbs[i].rigidbody2D.angularVelocity = 0;
		playerOrbs[i].rigidbody2D.rotation = 0;
		
		float yPos = 0;
		
		// Slots rest 7 apart, from y 17.5 for slot 0 down to -17.5 for slot 5.
		switch (i) {
		case 0:
			yPos = 17.5f;
			break;
		case 1:
			yPos = 10.5f;
			break;
		case 2:
			yPos = 3.5f;
			break;
		case 3:
			yPos = -3.5f;
			break;
		case 4:
			yPos = -10.5f;
			break;
		case 5:
			yPos = -17.5f;
			break;
		}
		
		playerOrbs[i].transform.position = new Vector2(0, yPos);
		tk2dSprite tempSprite = playerOrbs[i].GetComponent<tk2dSprite>();
		tempSprite.SetSprite("p" + (i + 1));
		// Alpha 0.75 marks an empty slot; joined orbs are shown at full alpha.
		tempSprite.color = new Color(1, 1, 1, .75f);
	}

	void goBack() {
		sm.PlayClip(SoundLibrary.i.back, false, 1f * MatchSettings.SFX_VOLUME);
		mmScript.gameModeButtons[MatchSettings.gameMode].SetActive(true);
		mmScript.menus[3].enabled = true;
		mmScript.menus[3].gameObject.SetActive(true);
		mmScript.disableSelectorTwo = true;
		// Slides the camera's menus to x -200 and calls disableMenu with 4 on the camera when
		// done. Disabling this component then stops its Update.
		iTween.MoveTo(Camera.main.GetComponent<MainMenuScript>().movingMenus, iTween.Hash("position", new Vector3(-200, 0, 0), "time", .2f, "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "disableMenu", "oncompleteparams", 4, "oncompletetarget", Camera.main.gameObject));
		enabled = false;
	}

	void addPlayer(InputDevice inputDevice) {
		// If all six slots are taken, the press is ignored.
		for (int i = 0; i < MatchSettings.players.Length; i++) {
			if (MatchSettings.players[i] == null) {
				sm.PlayClip(SoundLibrary.i.join[Random.Range(0, SoundLibrary.i.join.Length)], false, 1f * MatchSettings.SFX_VOLUME);
				// joinVoice is indexed by slot, so it needs at least as many entries as there are
				// slots.
				sm.PlayClip(SoundLibrary.i.joinVoice[i], false, 1f * MatchSettings.SFX_VOLUME);
				MatchSettings.players[i] = inputDevice;
				connect(i);
				// A new player has no side yet, so a start already offered is withdrawn.
				if (startMode && !isReadyToStart()) {
					disableStartMode();
				}
				break;
			}
		}
	}

	void removePlayer(int index) {
		sm.PlayClip(SoundLibrary.i.back, false, 1f * MatchSettings.SFX_VOLUME);
		// Stopping the orb's tweens means onMoveComplete never runs for a cancelled move, so the
		// move lock is cleared here by hand.
		iTween.Stop(playerOrbs[index]);
		movementInProgress[index] = false;
		MatchSettings.players[index] = null;
		isTeamedUp[index] = false;
		currentPositions[index] = 0;
		disconnect(index);

		if (startMode && !isReadyToStart()) {
			disableStartMode();
		}
	}

	bool containsDevice(InputDevice id) {
		for (int i = 0; i < 6; i++) {
			if (MatchSettings.players[i] != null && MatchSettings.players[i].GetHashCode() == id.GetHashCode()) {
				return true;
			}
		}

		return false;
	}

	int getDeviceCount() {
		int count = 0;

		for (int i = 0; i < 6; i++) {
			if (MatchSettings.players[i] != null) {
				count++;
			}
		}

		return count;
	}

	void disableStartMode() {
		startMode = false;
		sm.PlayClip(SoundLibrary.i.dropTome, false, 1 * MatchSettings.SFX_VOLUME);
		pressStartToContinue.SetActive(false);
		pressAToJoin.SetActive(true);
	}

	void enableStartMode() {
		startMode = true;
		sm.PlayClip(SoundLibrary.i.mageGetTome, false, 1 * MatchSettings.SFX_VOLUME);
		pressStartToContinue.SetActive(true);
		pressAToJoin.SetActive(false);
	}

	int getMageCount() {
		int count = 0;

		for (int i = 0; i < 6; i++) {
			// Counts only players whose move onto the mage side has finished.
			if (MatchSettings.players[i] != null && MatchSettings.isMageArray[i] && isTeamedUp[i]) {
				count++;
			}
		}

		return count;
	}

	int getRogueCount() {
		int count = 0;

		for (int i = 0; i < 6; i++) {
			if (MatchSettings.players[i] != null && !MatchSettings.isMageArray[i] && isTeamedUp[i]) {
				count++;
			}
		}

		return count;
	}

	/// <summary>
	/// Two teamed mages and one teamed rogue give true. Adding an undecided third player gives
	/// false, and so does having every player on the mage side.
	/// </summary>
	bool isReadyToStart() {
		int mageCount = getMageCount();
		int rogueCount = getRogueCount();
		
		for (int i = 0; i < 6; i++) {
			if (MatchSettings.players[i] != null && !isTeamedUp[i]) {
				return false;
			}
		}

		if (mageCount >= 1 && rogueCount >= 1) {
			return true;
		}
		return false;
	}

	void startMapSelection() {
		// Game time is paused while AutoFade loads MapSelection with 0.2 s fades in black.
		Time.timeScale = 0;
		MatchSettings.numOfPlayers = getDeviceCount();
		int[] teams = new int[] {0, 0, 0, 0, 0, 0};

		for (int i = 0; i < 6; i++) {
			// Team 0 is mage and 1 otherwise, so any slot whose isMageArray is false gets 1,
			// whether or not a player is in it.
			if (!MatchSettings.isMageArray[i]) {
				teams[i] = 1;
			}
		}

		MatchSettings.teams = (int[])teams.Clone();
		AutoFade.LoadLevel("MapSelection", .2f, .2f, Color.black);
	}
}
