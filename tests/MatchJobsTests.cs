/*
 * Plays short matches to check the rules of play, from the countdown through running, aiming,
 * shots, deaths, shields and power-ups to pause. Each test sets players down with Place, feeds
 * stick, trigger, button, mouse and wait lines to Do, then reads positions, rotations, ammo and
 * flags off live objects or searches the text that Screen returns. A facing of 270 points toward
 * rising x and 90 toward falling x.
 */
using System;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The jobs of the match: start, moving, shooting, kills, blocking, power-ups, pause.</summary>
public class MatchJobsTests {
	[Fact]
	public void TheMatchCountsDownBringsThePlayersInAndFadesTheHudInAtGo() {
		OpenMatch(0, false, 2);
		Do("1 left 1 0\nwait 0.5");
		string screen = Screen();
		Assert.Contains("Spawn Cloud(Clone)", screen);
		Assert.DoesNotContain("Player Bar", screen);

		Do("wait 0.6");
		screen = Screen();
		Assert.Contains("Countdown (0.0, 5.0) sprite \"3\"", screen);
		Assert.Contains("sound countDown volume 0.18", screen);
		// The countdown shows by 1.1 s and holds players still, so 2.1 s of the stick held right
		// moves nobody; by 4.2 s go has sounded and the same stick moves player 1 right.
		Vector3 before = Player(1).transform.position;
		Do("wait 2.1");
		Assert.Equal(before, Player(1).transform.position);

		Do("wait 1");
		screen = Screen();
		Assert.Contains("sound go", screen);
		Assert.Contains("sound gameMusic", screen);
		Assert.Contains("playing ambience0", screen);
		Assert.Contains("UI/Player Bar(Clone)/Score(Clone) (-16.0, -23.0) text \"0\"", screen);
		Assert.DoesNotContain("Time Slip", screen);
		Assert.True(Player(1).transform.position.x > before.x);
		Do("1 left 0 0");
	}

	[Fact]
	public void TeamAndTimedMatchesShowTeamBarsAndTheClock() {
		// A timed team match shows two team bars and a clock reading 0:59 after 1.1 s; a team tome
		// match adds a horizontal tome bar to the mages' bar.
		StartMatch(0, true, 2, true);
		Do("wait 1.1");
		string screen = Screen();
		Assert.Contains("UI/Mages Bar(Clone)/Score(Clone) (-20.5, 22.4) text \"0\"", screen);
		Assert.Contains("UI/Rogues Bar(Clone)/Score(Clone) (20.5, 22.4) text \"0\"", screen);
		Assert.Contains("UI/Time Slip(Clone)/Time (0.0, 25.0) text \"0:59\"", screen);

		StartMatch(1, true, 2);
		Assert.Contains("UI/Mages Bar(Clone)/Tome Score(Clone) (-27.7, 22.6) sprite \"tbar horizontal\"", Screen());
	}

	/// <summary>How far a player runs in half a second with the left stick full right.</summary>
	private static float RunRight(int playerNum, float x, float y, float facing) {
		Place(playerNum, x, y, facing);
		Do(playerNum + " left 1 0\nwait 0.5\n" + playerNum + " left 0 0\nwait 0.1");
		return Player(playerNum).transform.position.x - x;
	}

	[Fact]
	public void PlayersRunSlowerInGrassAndBackwardsStayInsideAndTurnWithTheRightStick() {
		StartMatch(0, false, 2);
		Place(2, 40, 20, 0);

		// A forward run covers 17–19.5 units; facing the other way gives 70–80% of that, grass at
		// (-36, -12) gives 75–85%, and a run from x 45 ends within 5.7 units.
		float forward = RunRight(1, 0, -18, 270);
		Assert.InRange(forward, 17, 19.5f);
		Assert.InRange(RunRight(1, 0, -18, 90), forward * 0.7f, forward * 0.8f);
		Assert.InRange(RunRight(1, -36, -12, 270), forward * 0.75f, forward * 0.85f);
		Assert.InRange(RunRight(1, 45, -18, 270), 0, 5.7f);

		Do("1 right -1 0\nwait 0.5\n1 right 0 0");
		Assert.InRange(Mathf.Repeat(Player(1).GetComponent<Rigidbody2D>().rotation, 360), 89, 91);
	}

	[Fact]
	public void TheKeyboardAndMousePlayerAimsAtTheMouse() {
		OpenMatch(0, false, 2);
		MatchSettings.players[0] = Host.pads[0];
		Do("wait 4.1");
		Place(1, 0, 0, 0);

		// Point (1280, 360) is the middle of the right edge of a 1280 by 720 screen, halfWidth
		// right of the camera: 30 × 1280 / 720 ≈ 53.3 units at the default orthographicSize, so
		// the player turns to 270.
		Do("mouse 1280 360\nwait 0.5");

		Assert.InRange(Mathf.Repeat(Player(1).GetComponent<Rigidbody2D>().rotation, 360), 269, 271);
	}

	private static ProjectileScript[] Shots() { return UnityEngine.Object.FindObjectsOfType<ProjectileScript>(); }

	[Fact]
	public void AShotFliesFromASideCostsAmmoThatComesBackAndShowsTheBar() {
		StartMatch(0, false, 2);
		Place(2, 40, 20, 0);
		PlayerScript shooter = Place(1, 0, -18, 270);

		// The shot leaves 1.6 units below player 1's centre, the ammo bar shows 5 units below him,
		// and one shot costs 8–10% of the ammo.
		Do("1 RB\nwait 0.1");
		string screen = Screen();
		Assert.Contains("sound mageAttack", screen);
		Assert.Contains("sprite \"launch", screen);
		Assert.Contains("Player(Clone)/Ammo Bar (0.0, -13.0) sprite \"ammo bar\"", screen);
		ProjectileScript shot = Assert.Single(Shots());
		Assert.Equal(1, shot.playerNum);
		Assert.InRange(shot.transform.position.y, -19.7f, -19.5f);
		Assert.InRange(shooter.ammoAmount, 0.9f, 0.92f);
		float x = shot.transform.position.x;

		// More than 10 units in 0.2 s means over 50 units a second; by 1.7 s the ammo is back
		// above 0.99 and the bar hides, while at 0.05 ammo a shot fails and the bar shows.
		Do("wait 0.2");
		Assert.True(shot.transform.position.x > x + 10);
		Do("wait 1.5");
		Assert.DoesNotContain("Ammo Bar", Screen());
		Assert.InRange(shooter.ammoAmount, 0.99f, 1);

		Do("wait 2");
		shooter.ammoAmount = 0.05f;
		Do("1 LB\nwait 0.1");
		Assert.Empty(Shots());
		Assert.Contains("Ammo Bar", Screen());
	}

	[Fact]
	public void AShotKillsTheVictimWhoComesBackInvulnerableAndTheKillerScores() {
		StartMatch(0, false, 2);
		Place(1, 0, -18, 270);
		Place(2, 15, -19.6f, 0);

		Do("1 RB\nwait 0.4");
		string screen = Screen();
		Assert.Contains("sprite \"p2 r die", screen);
		Assert.Contains("sound hitByMage", screen);
		Assert.Contains("UI/Player Bar(Clone)/Score(Clone) (-28.7, -23.0) text \"1\"", screen);
		Assert.False(Player(2).enabled);

		Do("wait 0.4");
		Assert.Contains("sprite \"p2 r decay", Screen());

		// Player 2, 15 units down the shot's line, dies; his spawn cloud is up about 2.3 s after
		// the shot, and he is invulnerable at 2.6 s and no longer at 3.7 s.
		Do("wait 1.5");
		Assert.Contains("Spawn Cloud(Clone)", Screen());
		Do("wait 0.3");
		Assert.True(Player(2).isInvulnerable);
		Assert.Contains("Invulnerability Cloud(Clone)", Screen());
		Do("wait 1.1");
		Assert.False(Player(2).isInvulnerable);
	}

	[Fact]
	public void TeammatesAreHurtOnlyWithFriendlyFire() {
		// Players 1 and 3 share a team: without friendly fire the hit only shows team hit, and
		// with it player 3 dies yet neither team's kill count moves.
		StartMatch(0, true, 4);
		Place(2, 40, 20, 0);
		Place(4, -40, 20, 0);
		Place(1, 0, -18, 270);
		Place(3, 15, -19.6f, 0);

		Do("1 RB\nwait 0.5");
		Assert.True(Player(3).enabled);
		Assert.Equal(0, Camera.main.GetComponent<MainScript>().playerDeaths[2]);
		Assert.Contains("sprite \"team hit\"", Screen());

		MatchSettings.friendlyFire = true;
		Do("wait 1\n1 RB\nwait 0.5");
		Assert.False(Player(3).enabled);
		Assert.Equal(new[] { 0, 0 }, Camera.main.GetComponent<MainScript>().teamKills);
	}

	[Fact]
	public void ShotsBreakOnWallsOnEachOtherOffScreenAndWhenSlow() {
		StartMatch(0, false, 2);
		Place(1, 0, -4.4f, 270);
		Place(2, 40, 20, 0);
		Do("1 RB\nwait 0.3");
		Assert.Empty(Shots());
		Assert.Contains("sound projectileMageCol", Screen());

		// Facing each other, each fires 1.6 units to one side: player 1 at -18 − 1.6 and player 2
		// at -21.2 + 1.6, both -19.6, so the shots meet and break and both players stay up.
		Place(1, -20, -18, 270);
		Place(2, 20, -21.2f, 90);
		Do("wait 0.5\n1 RB\n2 RB\nwait 1");
		Assert.Empty(Shots());
		Assert.Contains("sound projectileMageRogue", Screen());
		Assert.NotNull(Player(1));
		Assert.NotNull(Player(2));

		// From x -48 facing left the shot leaves the screen within 0.8 s; from -40 facing right it
		// still flies at 1.4 s but breaks by 2.2 s as it slows.
		Place(1, -48, 0, 90);
		Do("wait 1\n1 RB\nwait 0.8");
		Assert.Empty(Shots());

		Place(1, -40, 0, 270);
		Do("wait 1\n1 RB\nwait 1.4");
		Assert.Single(Shots());
		Do("wait 0.8");
		Assert.Empty(Shots());
	}

	[Fact]
	public void AShieldBreaksShotsForAmmoDeflectsThemWhenJustRaisedAndDropsWithNoAmmo() {
		StartMatch(0, false, 2);
		Place(1, 0, -18, 270);
		PlayerScript blocker = Place(2, 15, -19.6f, 90);

		Do("2 hold LT\nwait 1\n1 RB\nwait 0.4");
		string screen = Screen();
		Assert.Contains("sound projectileMageShield", screen);
		Assert.Contains("sprite \"destroy\"", screen);
		Assert.Empty(Shots());
		Assert.InRange(blocker.ammoAmount, 0.8f, 0.85f);

		// A shot landing while the shield rises, let go during the rise: it goes down after the deflect clip.
		Do("2 release LT\nwait 0.5\n1 RB\nwait 0.1\n2 hold LT\nwait 0.1\n2 release LT\nwait 1");
		Assert.DoesNotContain("Player(Clone)/Block", Screen());

		// Raised 0.45 s before the shot, which then needs about 0.3 s for the 15 units, the shield
		// deflects it back and kills player 1.
		Do("2 release LT\nwait 0.5\n2 hold LT\nwait 0.45\n1 RB\nwait 0.4");
		Assert.Contains("sound deflectMage", Screen());
		Assert.False(Player(1).enabled);

		// With ammo below zero the still-held trigger no longer blocks; releasing it and pressing
		// again brings the shield back.
		blocker.ammoAmount = -0.05f;
		Do("wait 0.5");
		Assert.True(blocker.isStubbornlyHoldingLeftTrigger);
		Assert.False(blocker.isBlocking);
		Assert.DoesNotContain("Player(Clone)/Block", Screen());
		Do("2 release LT\nwait 0.1\n2 hold LT\nwait 0.5");
		Assert.True(blocker.isBlocking);
		Do("2 release LT");
	}

	/// <summary>Switches on the one power-up and waits for it to come out of its cloud.</summary>
	private static GameObject NextPowerUp(int powerUpNum) {
		MatchSettings.powerUps = new bool[3];
		MatchSettings.powerUps[powerUpNum] = true;
		Do("wait 5.5");
		return GameObject.FindGameObjectWithTag("Power Up");
	}

	[Fact]
	public void APowerUpComesFromACloudGivesSpeedDissolvesAndNeverComesWhenOff() {
		StartMatch(0, false, 2);
		Place(2, 40, 20, 0);
		Do("wait 7");
		Assert.Null(GameObject.FindGameObjectWithTag("Power Up"));

		GameObject powerUp = NextPowerUp(0);
		Assert.Contains("sound powerUpRespawn", Screen());
		Do("wait 10");
		Assert.Contains("sprite \"power up dissolve\"", Screen());
		Assert.True(powerUp == null);

		powerUp = NextPowerUp(0);
		PlayerScript player = Place(1, powerUp.transform.position.x, powerUp.transform.position.y, 270);
		Do("wait 0.1");
		Assert.Contains("sound getPowerUp", Screen());
		Assert.True(player.GetComponent<JoesTrailRenderer>().enabled);
		// Power-ups go off so none spawns during the runs; with speed a run covers 34–38 units,
		// about double a normal one, and 5 s later trail and speed are back to normal.
		MatchSettings.powerUps = new bool[3];
		Assert.InRange(RunRight(1, -20, -18, 270), 34, 38);
		Do("wait 5");
		Assert.False(player.GetComponent<JoesTrailRenderer>().enabled);
		Assert.InRange(RunRight(1, -20, -18, 270), 17, 19.5f);
	}

	[Fact]
	public void TheShieldPowerUpMakesInvulnerableForAWhileAndTheAmmoOneRefills() {
		StartMatch(0, false, 2);
		Place(2, 40, 20, 0);
		GameObject powerUp = NextPowerUp(1);
		PlayerScript player = Place(1, powerUp.transform.position.x, powerUp.transform.position.y, 270);
		Do("wait 0.1");
		// The shield power-up wears off within 5.1 s; the ammo one then fills 0.2 to 1 within 1.2
		// s.
		Assert.True(player.isInvulnerable);
		Assert.Contains("Player(Clone)/Shield", Screen());
		Do("wait 5");
		Assert.False(player.isInvulnerable);

		powerUp = NextPowerUp(2);
		player.ammoAmount = 0.2f;
		Place(1, powerUp.transform.position.x, powerUp.transform.position.y, 270);
		Do("wait 1.2");
		Assert.Equal(1, player.ammoAmount, 3);
	}

	[Fact]
	public void PauseFreezesTheMatchItsMenuSetsVolumesOpensControlsAndLeavesAndStartResumes() {
		StartMatch(0, false, 2, true);
		PlayerScript player = Place(1, 0, -18, 270);
		Place(2, 40, 20, 0);
		Do("1 RB\nwait 0.1\n1 Start");
		Assert.True(StaticStorage.isPaused);
		Assert.Contains("Pause Menu/Selector", Screen());
		Vector3 shot = Shots()[0].transform.position;
		string clock = UnityEngine.Object.FindObjectsOfType<TimeUIScript>()[0].GetComponentInChildren<tk2dTextMesh>().text;

		// While paused, the held stick, the shot and the clock stay put; Right in the menu scales
		// volumes by 0.5, so the sixteenth AudioSource found reads 0.4 × 0.5 = 0.2 and ambience
		// reads 0.3 × 0.5 = 0.15.
		Do("1 left 1 0\nwait 1.5\n1 left 0 0\n1 Right\nwait 0.1");
		Assert.Equal(0, player.transform.position.x, 3);
		Assert.Equal(shot, Shots()[0].transform.position);
		Assert.Contains(clock, Screen());
		AudioSource[] channels = UnityEngine.Object.FindObjectsOfType<AudioSource>();
		Assert.Equal(0.4f * 0.5f, channels[15].volume, 3);
		AudioSource ambience = System.Array.Find(channels, c => c.isPlaying && c.clip.name == "ambience0");
		Assert.Equal(0.3f * 0.5f, ambience.volume, 3);

		// Three Downs and A open the controls menu; Start shuts it and keeps the pause, and the
		// next Start resumes with music at 0.20 and the shot moving again.
		Do("1 Down\nwait 0.3\n1 Down\nwait 0.3\n1 Down\nwait 0.3\n1 A\nwait 0.5");
		Assert.Contains("Controls Menu(Clone)/Dim", Screen());
		Do("1 Start\nwait 0.5");
		Assert.True(StaticStorage.isPaused);
		Assert.DoesNotContain("Controls Menu", Screen());

		Do("1 Start\nwait 0.1");
		Assert.False(StaticStorage.isPaused);
		string screen = Screen();
		Assert.DoesNotContain("Pause Menu", screen);
		Assert.Matches("playing gameMusic\\d volume 0.20", screen);
		Assert.NotEqual(shot, Shots()[0].transform.position);

		Do("1 Start\n1 Down\nwait 0.1\n1 A\nwait 0.6");
		Assert.StartsWith("level MainMenu", Screen());
	}
}
