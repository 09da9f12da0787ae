/*
 * Drives the game from a fresh launch with typed pad commands, then checks the printed screen, the
 * saved preferences and MatchSettings. Each test starts with FirstLaunch, either directly or
 * through OpenJoinScreen, so the settings file is deleted and the game relaunched; no test relies
 * on another's state. Screen lines are matched as substrings, so the printed path, position and
 * sprite text must match exactly. The waits between presses let menus move or fade before the next
 * input is read.
 */
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The jobs of the splash, the menus, the join screens and the map menu, from the start.</summary>
public class MenuJobsTests {
	[Fact]
	public void TheSplashLoadsTheMainMenuAndTheCounterShowsARate() {
		FirstLaunch();
		// The wait gives the splash time to hand over to the main menu. The counter text is
		// compared exactly, so any change in its format fails this check.
		Do("wait 0.6");

		string screen = Screen();
		Assert.StartsWith("level MainMenu", screen);
		Assert.Contains("FPS Counter (-45.0, 28.0) text \"50.00 FPS\"", screen);
	}

	[Fact]
	public void TheFirstLaunchWritesTheDefaultsAndALaterOneRestoresWhatWasSaved() {
		FirstLaunch();
		// The settings test below shows the theme plays at master times music volume, so 0.16 is
		// the product of the two defaults.
		Sees("sound themeMusic volume 0.16");
		Assert.Equal(0.3f, MatchSettings.SFX_VOLUME, 3);
		// The command path opens settings, presses Right once on the first row, then leaves with
		// B, which saves.
		Do("1 Down\nwait 0.1\n1 A\nwait 0.5\n1 Right\nwait 0.1\n1 B\nwait 0.5");

		// Zeroing the value only in memory means Relaunch has to read 0.5 back from the file for
		// the next check to pass.
		MatchSettings.MASTER_VOLUME = 0;
		Relaunch();

		Assert.Equal(0.5f, MatchSettings.MASTER_VOLUME, 3);
		// Music was never touched, so the unchanged default is restored alongside the raised
		// master value.
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("MUSIC_VOLUME"), 3);
	}

	[Fact]
	public void TheMainMenuCursorWrapsRepeatsWhileHeldOpensSettingsAndExits() {
		FirstLaunch();
		Do("1 Up\nwait 0.1");
		Sees("Selector (0.0, -2.0)");

		// The stick is held for 0.3 s and then released. Landing at y 5 is what the test counts as
		// repeating while held.
		Do("1 left 0 -1\nwait 0.3\n1 left 0 0\nwait 0.1");
		Sees("Selector (0.0, 5.0)");

		Do("1 A\nwait 0.5");
		Sees("Settings Menu/controls (0.0, -9.0)");

		// No wait follows the last A because the quit flag is read straight away.
		Do("1 B\nwait 0.5\n1 Down\nwait 0.1\n1 A");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void SettingsChangeTheVolumesSaveThemAndOpenTheControls() {
		FirstLaunch();
		Do("1 Down\nwait 0.1\n1 A\nwait 0.5\n1 Right\nwait 0.1\n1 Down\nwait 0.1\n1 Left\nwait 0.1");
		string screen = Screen();
		// Both slider rows are named settingsSlider/4 and are told apart by y. Their frames show
		// one step up on the first row and one step down on the second.
		Assert.Contains("Settings Menu/settingsSlider/4 (0.0, 12.0) sprite \"settingsSlider/5\"", screen);
		Assert.Contains("Settings Menu/settingsSlider/4 (0.0, 5.0) sprite \"settingsSlider/3\"", screen);
		// The playing theme source is found by clip name. Its volume must be master 0.5 times
		// music 0.3.
		AudioSource theme = System.Array.Find(Object.FindObjectsOfType<AudioSource>(), s => s.clip != null && s.clip.name == "themeMusic" && s.isPlaying);
		Assert.Equal(0.5f * 0.3f, theme.volume, 3);

		Do("1 Down\nwait 0.1\n1 Down\nwait 0.1\n1 A\nwait 0.5");
		Sees("Controls Menu(Clone)/Dim (0.0, 0.0) sprite \"dim\" alpha 0.75");
		Do("1 B\nwait 0.5");
		Assert.DoesNotContain("Controls Menu", Screen());

		// Leaving settings with B writes the prefs. Reload reads the file again, so these checks
		// test what was saved, not what is in memory.
		Do("1 B\nwait 0.5");
		Assert.DoesNotContain("Settings Menu", Screen());
		PlayerPrefs.Reload();
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("MASTER_VOLUME"), 3);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("MUSIC_VOLUME"), 3);
	}

	[Fact]
	public void ModeSetupRowsLoadChangeWrapAndSave() {
		FirstLaunch();
		Do("1 A\nwait 0.5\n1 Down\nwait 0.1\n1 A\nwait 0.5");
		string screen = Screen();
		// Keys are prefixed with the mode index, here 1. The length sprite number is the saved
		// index plus one.
		Assert.Contains("Hold the Tome Rows/length2 (0.0, 12.0) sprite \"length2\"", screen);
		Assert.DoesNotContain("friendlyFireOff", screen);

		// Starting from length2 (index 1), two Lefts go to index 0 and then wrap to index 3, shown
		// as length4.
		Do("1 Down\nwait 0.1\n1 Left\nwait 0.1\n1 Left\nwait 0.1\n1 Down\nwait 0.1\n1 Right\nwait 0.1");
		screen = Screen();
		Assert.Contains("sprite \"length4\"", screen);
		Assert.Contains("sprite \"modeTeams\"", screen);
		// The friendly-fire row appears only once the mode is teams; the earlier check showed it
		// absent.
		Assert.Contains("friendlyFireOff (0.0, -9.0)", screen);
		Assert.Equal(3, PlayerPrefs.GetInt("1_LENGTH"));
		Assert.Equal(1, PlayerPrefs.GetInt("1_MODE"));

		Do("1 Down\nwait 0.1\n1 Right\nwait 0.35\n1 A");
		// Toggling power-up 1 off shows in three places: the shield2 sprite, the saved 0 and the
		// false flag.
		Sees("powerUps/shield1 (10.0, -2.0) sprite \"shield2\"");
		Assert.Equal(0, PlayerPrefs.GetInt("1_POWERUPS_1"));
		Assert.False(MatchSettings.powerUps[1]);

		Do("1 B\nwait 0.5\n1 B\nwait 0.5\n1 A\nwait 0.5");
		Sees("Selector Two (-41.9, 5.0)");

		// Classic: switching the victory type brings back the limit saved for that type.
		FirstLaunch();
		Do("1 A\nwait 0.5\n1 A\nwait 0.5\n1 Down\nwait 0.5\n1 Right\nwait 0.5\n1 Down\nwait 0.5\n1 Right\nwait 0.5\n1 Up\nwait 0.5\n1 Left\nwait 0.5");
		Sees("sprite \"pointLimit2\"");
		Assert.Equal(10, MatchSettings.pointLimit);
		Do("1 Right\nwait 0.5");
		Sees("sprite \"timeLimit2\"");
		Assert.Equal(90, MatchSettings.matchLength);
	}

	/// <summary>From the main menu to the join screen of the classic mode, FFA or teams as saved.</summary>
	private static void OpenJoinScreen(bool teams) {
		FirstLaunch();
		// The key is set after FirstLaunch deletes the file and before the presses that open the
		// join screen.
		PlayerPrefs.SetInt("0_MODE", teams ? 1 : 0);
		Do("1 A\nwait 0.5\n1 A\nwait 0.5\n1 A\nwait 0.5");
	}

	[Fact]
	public void AcceptOpensTheJoinScreenAndBFromAnUnjoinedPadGoesBack() {
		OpenJoinScreen(true);
		Sees("Team Join/Press A");
		// Pad 2 has not joined, so its B leaves the join screen instead of removing a player.
		Do("2 B\nwait 0.5");
		Sees("Classic Rows/accept (0.0, -23.0)");

		Do("1 A\nwait 0.5");
		Sees("Team Join/Press A");
	}

	[Fact]
	public void FreeForAllJoinsLeavesAndStartsWithTwoPlayers() {
		OpenJoinScreen(false);
		Do("2 A\nwait 0.1\n3 A\nwait 0.1\n4 A\nwait 0.1");
		string screen = Screen();
		Assert.Contains("FFA Join/Press Start", screen);
		Assert.Contains("sound joinVoice2", screen);

		Do("2 left 1 0\nwait 0.5\n2 left 0 0");
		Assert.True(Find("Orb 1").transform.position.x > -20);
		// Pad 3 leaves and pad 4 is unplugged, which leaves one player, so the start prompt is
		// hidden.
		Do("3 B\nwait 0.1\n4 unplug\nwait 0.1");
		Assert.DoesNotContain("Press Start", Screen());

		// Pad 5 joins to make two players, and Start moves to map selection.
		Do("5 A\nwait 0.1\n5 Start\nwait 0.6");
		Assert.StartsWith("level MapSelection", Screen());
		Assert.Equal(2, MatchSettings.numOfPlayers);
	}

	[Fact]
	public void TeamStartIsOfferedOnlyWhenEveryoneHasASideAndBothSidesHaveOne() {
		OpenJoinScreen(true);
		// Pad 2 has joined but picked no side, so its Start is refused.
		Do("1 A\nwait 0.1\n2 A\nwait 0.1\n1 Left\nwait 0.5\n2 Start\nwait 0.1");
		Assert.DoesNotContain("Press Start", Screen());

		// With both players on the left side, one side is still empty.
		Do("2 Left\nwait 0.5");
		Assert.DoesNotContain("Press Start", Screen());

		// From the left side, pad 2 needs two Rights to reach the right side at x 16.
		Do("2 Right\nwait 0.5\n2 Right\nwait 0.5");
		Sees("Team Join/Orb 2 (16.0, 10.5) sprite \"p2 r projectile\"");
		Sees("Team Join/Press Start");

		Do("3 A\nwait 0.1");
		Assert.DoesNotContain("Press Start", Screen());
		// The join screen sits in the MainMenu level, so staying there shows that pad 3's Start is
		// refused while pad 3 has no side.
		Do("3 Start\nwait 0.6");
		Assert.StartsWith("level MainMenu", Screen());
		Do("3 Left\nwait 0.5\n2 Start\nwait 0.6");
		Assert.StartsWith("level MapSelection", Screen());
		// Slots follow the choices: pad 1 left (0), pad 2 right (1), pad 3 left (0).
		Assert.Equal(new[] { 0, 1, 0 }, MatchSettings.teams[0..3]);
	}

	[Fact]
	public void TheMapMenuMovesSavesTheMapAndStartsTheMatchOrGoesBack() {
		OpenJoinScreen(false);
		Do("1 A\nwait 0.1\n2 A\nwait 0.1\n1 Start\nwait 0.6\n1 Down\nwait 0.1");
		string screen = Screen();
		// Only the highlighted map shows Text and Glow, so Down moved the highlight to map1.
		Assert.Contains("Map Menu/map1/Text", screen);
		Assert.Contains("Map Menu/map1/Glow", screen);
		Assert.DoesNotContain("Map Menu/map0/Text", screen);

		Do("2 A\nwait 1.5");
		Assert.StartsWith("level MainScene", Screen());
		Assert.Equal(1, MatchSettings.mapNumber[0]);
		Assert.Equal(1, PlayerPrefs.GetInt("LAST_PLAYED_MAP"));

		OpenJoinScreen(false);
		// B from the map menu goes back to the MainMenu level.
		Do("1 A\nwait 0.1\n2 A\nwait 0.1\n1 Start\nwait 0.6\n2 B\nwait 0.6");
		Assert.StartsWith("level MainMenu", Screen());
	}
}
