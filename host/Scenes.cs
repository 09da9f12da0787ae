// Stands in for Unity's editor content: the five levels of the build (Splash, MainMenu, MapSelection,
// MainScene, Score Screen), each with the objects, tags and wiring its scripts look up. Art and
// sound are blank placeholders.
using UnityEngine;
using static Prefabs;

public static class Scenes {
	public static void AddAll() {
		Engine.AddLevel("Splash", Splash);
		Engine.AddLevel("MainMenu", MainMenu);
		Engine.AddLevel("MapSelection", MapSelection);
		Engine.AddLevel("MainScene", MainScene);
		Engine.AddLevel("Score Screen", ScoreScreen);
	}

	/// <summary>The camera tagged MainCamera and the scene's sound library.</summary>
	private static GameObject MainCamera() {
		// Every level except Splash builds its camera here, so each of those scenes gets its own
		// filled SoundLibrary; Splash has no camera, so Show falls back to its default view.
		GameObject camera = Make("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		FillSoundLibrary(Make("Sound Library").AddComponent<SoundLibrary>());
		return camera;
	}

	private static void Splash() {
		Make("Splash").AddComponent<SplashScript>();
		// The FPS counter is placed at the top left, at (-45, 28).
		GameObject fps = Make("FPS Counter", null, -45, 28);
		fps.AddComponent<HUDFPS>();
		Text(fps, "");
	}

	/// <summary>A column of buttons, each a sprite, 7 apart from the top.</summary>
	private static Transform[] Buttons(GameObject parent, params string[] sprites) {
		Transform[] buttons = new Transform[sprites.Length];
		for (int i = 0; i < sprites.Length; i++) {
			// Buttons step down from y 12 by 7 each: 12, 5, -2, -9 and so on. Each is named after
			// its sprite, which is how Rows finds "powerUps".
			GameObject button = Make(sprites[i], parent, 0, 12 - 7 * i);
			Sprite(button, sprites[i]);
			buttons[i] = button.transform;
		}
		return buttons;
	}

	private static MenuManager Menu(string name, GameObject parent, float x, float y, bool open, params string[] sprites) {
		GameObject go = Make(name, parent, x, y);
		MenuManager menu = go.AddComponent<MenuManager>();
		menu.buttons = Buttons(go, sprites);
		// Both the script and the object follow open, so a closed menu starts inactive.
		menu.enabled = open;
		go.SetActive(open);
		return menu;
	}

	private static GameObject Orb(GameObject parent, int i, float x, float y) {
		GameObject orb = Make("Orb " + (i + 1), parent, x, y);
		// Orb 1 uses sprite "p1"; an alpha of .75 makes Show print "alpha 0.75".
		Sprite(orb, "p" + (i + 1)).color = new Color(1, 1, 1, .75f);
		Rigidbody2D body = orb.AddComponent<Rigidbody2D>();
		body.mass = 50;
		body.drag = 7.5f;
		orb.AddComponent<JoesTrailRenderer>().enabled = false;
		return orb;
	}

	/// <summary>A mode's setup rows; a power-ups row gets its picker and three toggles.</summary>
	private static Transform[] Rows(GameObject group, int mode, params string[] sprites) {
		Transform[] rows = Buttons(group, sprites);
		foreach (Transform row in rows) {
			// Only the row named powerUps gets the extra parts, along with the mode index passed
			// in.
			if (row.name == "powerUps") {
				PowerupsScript powerups = row.gameObject.AddComponent<PowerupsScript>();
				powerups.gameMode = mode;
				powerups.enabled = false;
				// The picker sits at (5, -3) from its row, and the three icons below it at x 5, 10
				// and 15.
				powerups.picker = Make("Picker", row.gameObject, 5, -3);
				Sprite(powerups.picker, "picker");
				powerups.picker.SetActive(false);
				powerups.sprites = new tk2dSprite[3];
				string[] names = { "speed1", "shield1", "ammo1" };
				for (int i = 0; i < 3; i++) {
					powerups.sprites[i] = Sprite(Make(names[i], row.gameObject, 5 + 5 * i, 0), names[i]);
				}
			}
		}
		return rows;
	}

	private static void MainMenu() {
		MainMenuScript script = MainCamera().AddComponent<MainMenuScript>();
		GameObject moving = Make("Moving Menus");
		script.movingMenus = moving;
		script.menus = new MenuManager[6];
		// The main, mode, setup and join menus sit 100 apart along x under one parent, so moving
		// that parent shifts all of them together.
		script.menus[0] = Menu("Main Menu", moving, 0, 0, true, "mode", "settings", "exit");
		// The settings menu is not under that parent; it sits at (0, 55), the same spot as the
		// Controls Menu prefab.
		script.menus[1] = Menu("Settings Menu", null, 0, 55, false, "settingsSlider/4", "settingsSlider/4", "settingsSlider/3", "controls");
		script.menus[2] = Menu("Mode Select Menu", moving, 100, 0, false, "classic", "holdTheTome", "survivor", "figOfPower");
		script.modeText = Sprite(Make("Mode Text", script.menus[2].gameObject, 0, 22), "classicText");

		// Created with no buttons; after the rows are built, its buttons are set to the Classic
		// rows.
		script.menus[3] = Menu("Setup Menu", moving, 200, 0, false);
		GameObject setup = script.menus[3].gameObject;
		script.gameModeButtons = new GameObject[4];
		string[] groups = { "Classic", "Hold the Tome", "Survivor", "Fig of Power" };
		for (int i = 0; i < 4; i++) {
			script.gameModeButtons[i] = Make(groups[i] + " Rows", setup);
		}
		// Mode numbers 0 to 3 follow the order of the groups array: Classic has 6 rows, Hold the
		// Tome 5, and Survivor and Fig of Power 3 each.
		script.classicButtons = Rows(script.gameModeButtons[0], 0, "victoryPointLimit", "pointLimit2", "modeFFA", "powerUps", "friendlyFireOff", "accept");
		script.holdTheTomeButtons = Rows(script.gameModeButtons[1], 1, "length2", "modeFFA", "powerUps", "friendlyFireOff", "accept");
		script.survivorButtons = Rows(script.gameModeButtons[2], 2, "lives3", "powerUps", "accept");
		script.figOfPowerButtons = Rows(script.gameModeButtons[3], 3, "length2", "powerUps", "accept");
		// Every row group starts inactive, including Classic.
		foreach (GameObject group in script.gameModeButtons) {
			group.SetActive(false);
		}
		script.menus[3].buttons = script.classicButtons;
		script.tips = Make("Tips", setup, 0, -27);
		script.tips.tag = "Tips";
		Sprite(script.tips, "tips");

		// The FFA and team join menus share x 300, and both start inactive.
		script.menus[4] = Menu("FFA Join", moving, 300, 0, false);
		FFAJoinScript ffa = script.menus[4].gameObject.AddComponent<FFAJoinScript>();
		ffa.enabled = false;
		GameObject orbs = Make("Orbs", script.menus[4].gameObject);
		ffa.playerOrbs = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			// FFA orbs form a row at x -25, -15, -5, 5, 15, 25, each with a 0-based PlayerOrb
			// number.
			ffa.playerOrbs[i] = Orb(orbs, i, -25 + 10 * i, 0);
			PlayerOrb orb = ffa.playerOrbs[i].AddComponent<PlayerOrb>();
			orb.playerNum = i;
			orb.enabled = false;
		}
		ffa.pressStartToContinue = Make("Press Start", script.menus[4].gameObject, 0, -20);
		ffa.pressStartToContinue.AddComponent<PressStartToContinue>();
		Sprite(ffa.pressStartToContinue, "pressStart");
		ffa.pressStartToContinue.SetActive(false);

		script.menus[5] = Menu("Team Join", moving, 300, 0, false);
		TeamJoinScript team = script.menus[5].gameObject.AddComponent<TeamJoinScript>();
		team.enabled = false;
		team.playerOrbs = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			// Team orbs form a column at y 17.5, 10.5, 3.5, -3.5, -10.5, -17.5, with no PlayerOrb.
			team.playerOrbs[i] = Orb(script.menus[5].gameObject, i, 0, 17.5f - 7 * i);
		}
		team.pressStartToContinue = Make("Press Start", script.menus[5].gameObject, 0, -25);
		team.pressStartToContinue.AddComponent<PressStartToContinue>();
		Sprite(team.pressStartToContinue, "pressStart");
		team.pressStartToContinue.SetActive(false);
		// Press A and Press Start share (0, -25); Press A starts active and Press Start inactive.
		team.pressAToJoin = Make("Press A", script.menus[5].gameObject, 0, -25);
		Sprite(team.pressAToJoin, "pressAToJoin");

		// The selectors sit at the top level, outside the moving menus.
		script.selector = Make("Selector");
		Sprite(script.selector, "selector");
		script.selectorTwo = Make("Selector Two");
		Sprite(script.selectorTwo, "selectorTwo");
		Sprite(Make("End Cap", script.selectorTwo), "selectorTwoEnd");

		GameObject background = Make("Background");
		Sprite(background, "background");
		background.AddComponent<MainMenuBackgroundScript>();
	}

	private static void MapSelection() {
		MainCamera();
		GameObject menu = Make("Map Menu");
		MapSelectMenuManager manager = menu.AddComponent<MapSelectMenuManager>();
		manager.buttons = Buttons(menu, "map0", "map1", "map2");
		manager.buttonTexts = new GameObject[3];
		manager.glowRegions = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// Each map button gets a text 20 to its right and a glow child; the buttons sit at y
			// 12, 5 and -2.
			manager.buttonTexts[i] = Make("Text", manager.buttons[i].gameObject, 20, 0);
			Sprite(manager.buttonTexts[i], "map" + i + "Text");
			manager.glowRegions[i] = Make("Glow", manager.buttons[i].gameObject);
			manager.glowRegions[i].AddComponent<GlowRegion>();
			Sprite(manager.glowRegions[i], "glow");
		}
		manager.selector = Make("Selector");
		Sprite(manager.selector, "mapSelector");
	}

	private static void MainScene() {
		MainScript match = MainCamera().AddComponent<MainScript>();
		match.ui = Make("UI");
		match.ui.AddComponent<UIScript>();
		GameObject timer = Make("Main Timer");
		// MainScript finds this timer through the "Main Timer" tag when the countdown ends.
		timer.tag = "Main Timer";
		timer.AddComponent<ORTimer>();
		match.countdown = Make("Countdown", null, 0, 5);
		match.countdown.AddComponent<CountdownScript>();
		Animated(match.countdown);

		GameObject pause = Make("Pause Menu");
		match.pauseMenu = pause;
		PauseMenuManager pauseMenu = pause.AddComponent<PauseMenuManager>();
		pauseMenu.buttons = Buttons(pause, "settingsSlider/4", "settingsSlider/4", "settingsSlider/3", "controls", "mainMenu");
		pauseMenu.selector = Make("Selector", pause);
		Sprite(pauseMenu.selector, "selector");
		// The pause menu starts inactive; MainScript's setPaused turns it on and off.
		pause.SetActive(false);

		GameObject arena = Make("Arena");
		Sprite(arena, "arena");
		// Each row is an x, y pair; the three walls are tagged Collision and get solid circles of
		// radius 3.
		float[,] walls = { { -12, 8 }, { 12, -6 }, { 32, 12 } };
		for (int i = 0; i < walls.GetLength(0); i++) {
			GameObject wall = Make("Wall", arena, walls[i, 0], walls[i, 1]);
			wall.tag = "Collision";
			Sprite(wall, "wall");
			Circle(wall, 3, false);
		}
		GameObject grass = Make("Grass", arena, -28, -12);
		grass.tag = "Grass";
		Sprite(grass, "grass");
		// Grass is a trigger circle of radius 8, not a solid.
		Circle(grass, 8, true);
		// Eight spawn points are tagged SpawnPoint, and the three below are tagged TomeSpawnPoint.
		float[,] spawns = { { -40, 18 }, { 40, 18 }, { -40, -18 }, { 40, -18 }, { -20, 20 }, { 20, 20 }, { -12, -20 }, { 22, -20 } };
		for (int i = 0; i < spawns.GetLength(0); i++) {
			Make("Spawn Point", arena, spawns[i, 0], spawns[i, 1]).tag = "SpawnPoint";
		}
		float[,] tomeSpawns = { { 0, 0 }, { -30, 5 }, { 30, -5 } };
		for (int i = 0; i < tomeSpawns.GetLength(0); i++) {
			Make("Tome Spawn Point", arena, tomeSpawns[i, 0], tomeSpawns[i, 1]).tag = "TomeSpawnPoint";
		}
	}

	private static void ScoreScreen() {
		MainCamera();
		TileManagerScript manager = Make("Tiles").AddComponent<TileManagerScript>();
		manager.playerTiles = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			// The tiles are 16 apart, at x -40, -24, -8, 8, 24 and 40, each with a 0-based player
			// number.
			GameObject tile = Make("Tile " + (i + 1), manager.gameObject, -40 + 16 * i, 0);
			manager.playerTiles[i] = tile;
			Sprite(tile, "tile");
			PlayerTileScript script = tile.AddComponent<PlayerTileScript>();
			script.playerNum = i;
			// The kills, deaths and streak texts are stacked at y 5, 0 and -5; the MVP and winner
			// sprites start inactive.
			script.kills = Make("Kills", tile, 0, 5);
			Text(script.kills, "");
			script.deaths = Make("Deaths", tile, 0, 0);
			Text(script.deaths, "");
			script.streak = Make("Streak", tile, 0, -5);
			Text(script.streak, "");
			script.mvp = Make("MVP", tile, 0, -10);
			Sprite(script.mvp, "mvp");
			script.mvp.SetActive(false);
			script.winner = Make("Winner", tile, 0, 14);
			Sprite(script.winner, "winner");
			script.winner.SetActive(false);
			script.title = Make("Title", tile, 0, 10);
			Sprite(script.title, "");
		}
	}
}
