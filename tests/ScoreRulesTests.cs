/*
 * Loads the match scene with settings set by hand and no pads, then sends registerPlayerDeath to
 * the camera. The tests check the kills, deaths, streaks, team scores and score label that
 * MainScript keeps. DeathPackage numbers players from 1, while MainScript's arrays start at 0.
 */
using InControl;
using UnityEngine;
using Xunit;

// The engine's world is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScoreRulesTests {
	private static MainScript mainScript;
	private static tk2dTextMesh label;

	/// <summary>Opens the match scene as the map menu leaves it, with no pads joined, and finds
	/// player 1's score label.</summary>
	private static void LoadMatch(bool teams, int mode, int pointLimit = 10) {
		Play.FirstLaunch();
		MatchSettings.players = new InputDevice[6];
		MatchSettings.numOfPlayers = 2;
		MatchSettings.pointLimit = pointLimit;
		MatchSettings.isTimeLimit = false;
		MatchSettings.isTeams = teams;
		// Players 1 and 2 are on team 0 and player 3 on team 1. A kill counts for a team only when
		// the two teams differ.
		MatchSettings.teams = new int[] { 0, 0, 1, 1, 0, 1 };
		MatchSettings.gameMode = mode;
		MatchSettings.mapNumber = new int[] { 0, 0 };
		Engine.LoadLevel(Engine.LevelIndex("MainScene"));
		Host.Frames(2);
		mainScript = Camera.main.GetComponent<MainScript>();
		ScoreScript score = System.Array.Find(Object.FindObjectsOfType<ScoreScript>(), s => s.playerNum == 0);
		// The label is left null when no score object for player 0 exists.
		label = score == null ? null : score.GetComponent<tk2dTextMesh>();
	}

	private static void Kill(int killer, int victim) {
		Camera.main.SendMessage("registerPlayerDeath", new DeathPackage(killer, victim, "m"));
	}

	[Fact]
	public void AKillCountsForTheKillerAndTheVictimAndShowsOnTheLabel() {
		LoadMatch(false, 0);
		Assert.Equal("0", label.text);

		Kill(1, 2);
		Kill(1, 3);

		Assert.Equal(new[] { 2, 0, 0 }, mainScript.playerKills[0..3]);
		Assert.Equal(new[] { 0, 1, 1 }, mainScript.playerDeaths[0..3]);
		Assert.Equal("2", label.text);
	}

	[Fact]
	public void ATeamScoresOnlyForKillsAcrossTeams() {
		LoadMatch(true, 0);

		Kill(1, 2);
		Kill(1, 3);
		Kill(3, 1);

		Assert.Equal(2, mainScript.playerKills[0]);
		// Trace: 1 killing 2 is within team 0 and adds nothing. 1 killing 3 gives team 0 one
		// point, and 3 killing 1 gives team 1 one point.
		Assert.Equal(new[] { 1, 1 }, mainScript.teamKills);
	}

	[Fact]
	public void AStreakGrowsWithKillsAndEndsWithDeath() {
		LoadMatch(false, 0);

		Kill(1, 2);
		Kill(1, 3);
		Kill(2, 1);
		Kill(1, 3);

		// Trace for player 1: the streak goes 1, then 2, drops to 0 on death, then 1; the greatest
		// is 2. Player 2's single kill gives 1 and 1.
		Assert.Equal(new[] { 1, 1, 0 }, mainScript.currentStreaks[0..3]);
		Assert.Equal(new[] { 2, 1, 0 }, mainScript.greatestStreaks[0..3]);
	}

	[Fact]
	public void StreaksAreLeftToTheHolderInTheTomeModes() {
		LoadMatch(false, 1);

		Kill(1, 2);

		Assert.Equal(0, mainScript.currentStreaks[0]);
		Assert.Equal(1, mainScript.playerKills[0]);
	}

	[Fact]
	public void SurvivorLabelsCountTheLivesLeft() {
		// In mode 2 the label starts at the limit of 3 and counts down on each death.
		LoadMatch(false, 2, 3);
		Assert.Equal("3", label.text);

		Kill(2, 1);

		Assert.Equal("2", label.text);
	}
}
