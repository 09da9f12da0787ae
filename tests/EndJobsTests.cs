/*
 * Plays each of the four modes and a team match through to the score screen, scripting waits and
 * presses through Do and checking the text from Screen along with fields of MainScript and
 * StaticStorage. Each test brings the end closer by raising a score field or lowering a limit.
 * Kill(1, 2) leaves player 1 credited and player 2 dead, and StaticStorage.winner counts from
 * zero, so 1 means player 2.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The jobs of the four modes' ends and of the score screen.</summary>
public class EndJobsTests {
	private static MainScript Match() { return Camera.main.GetComponent<MainScript>(); }

	private static GameObject Tome() { return GameObject.FindGameObjectWithTag("Tome"); }

	[Fact]
	public void HoldingTheTomeFillsTheHoldersBarHeDropsItWhereHeDiesAndAFullBarEnds() {
		string screen;
		StartMatch(1, false, 2);
		Do("wait 0.1");
		Assert.Contains("sprite \"tome\"", Screen());
		Vector3 tome = Tome().transform.position;
		PlayerScript holder = Place(1, tome.x, tome.y, 0);
		Do("wait 0.1\n1 A\nwait 0.3");
		screen = Screen();
		Assert.Contains("sound mageGetTome", screen);
		// The icon sits 6 units above the holder and the ammo bar 4.75 below; the Vector2 cast
		// makes the position text match the two-number positions in the dump.
		Assert.Contains(string.Format("Player(Clone)/Tome Icon {0} sprite \"tome icon\"", (Vector2)(holder.transform.position + new Vector3(0, 6))), screen);
		Assert.Contains(string.Format("Player(Clone)/Ammo Bar {0}", (Vector2)(holder.transform.position + new Vector3(0, -4.75f))), screen);
		Assert.Null(Tome());

		// After under 3 s of holding, the 0.09–0.11 range puts a full bar at roughly 29 s of
		// holding.
		Do("wait 2.6");
		Assert.InRange(Match().playerTomeScores[0], 0.09f, 0.11f);
		Assert.True(Match().isPossessed);

		Do("wait 1");
		Kill(2, 1);
		Assert.False(Match().isPossessed);
		Assert.Equal(15, Tome().transform.position.x, 0);

		// Player 2 needs only 0.01 more, about 0.3 s of holding at that rate, so 1.6 s standing on
		// the dropped tome ends the match with him as winner.
		Match().playerTomeScores[1] = 0.99f;
		Place(2, 15, -19.6f, 0);
		Do("wait 1.6");
		Assert.Equal(1, StaticStorage.winner);
		screen = Screen();
		Assert.StartsWith("level Score Screen", screen);
		Assert.Matches("Tiles/Tile 1/Streak \\(-40.0, -5.0\\) text \"0:0[3-5]\"", screen);
		Assert.Contains("Tiles/Tile 2/Winner", screen);
	}

	[Fact]
	public void TheFigGrowsSpeedsAndArmsItsHolderOnlyHisFightsKillItComesBackAfterHisDeathAndAFullBarEnds() {
		StartMatch(3, false, 3);
		Place(3, 40, 20, 0);
		Do("wait 0.1");
		Assert.Contains("Tome(Clone)/Roots", Screen());
		Do("wait 0.5");
		Assert.Contains("sprite \"fig\"", Screen());
		Vector3 fig = Tome().transform.position;
		PlayerScript holder = Place(2, fig.x, fig.y, 0);
		Do("wait 0.1");
		Assert.Contains("sound getFig1", Screen());
		Assert.True(holder.GetComponent<JoesTrailRenderer>().enabled);
		// Player 3 attacking player 1 away from the holder kills nobody and ends in the destroy
		// sprite; the holder's own kill goes through and leaves his ammo at exactly 1.
		Place(2, -40, 20, 0);
		Kill(3, 1);
		Assert.True(Player(1).enabled);
		Assert.Equal(0, Match().playerDeaths[0]);
		Assert.Contains("sprite \"destroy\"", Screen());
		Place(3, 40, 20, 0);
		Kill(2, 1);
		Assert.Equal(1, holder.ammoAmount);

		// Only the ammo power-up is on; the holder standing on it leaves it in place, and the list
		// is switched off again afterwards.
		MatchSettings.powerUps = new bool[] { false, false, true };
		Do("wait 5.5");
		GameObject powerUp = GameObject.FindGameObjectWithTag("Power Up");
		Place(2, powerUp.transform.position.x, powerUp.transform.position.y, 0);
		Do("wait 0.1");
		Assert.True(powerUp != null);
		MatchSettings.powerUps = new bool[3];

		Do("wait 1.5");
		// Killing the holder drops the fig, which respawns within 3 s; player 2 keeps the 0.2–0.3
		// he earned in about 7 s of holding.
		Kill(1, 2);
		Assert.Null(Tome());
		Assert.Contains("sound dropFig", Screen());
		Do("wait 3");
		Assert.Contains("sound spawnFig", Screen());
		Assert.NotNull(Tome());
		Assert.InRange(Match().playerTomeScores[1], 0.2f, 0.3f);

		Match().playerTomeScores[0] = 0.999f;
		fig = Tome().transform.position;
		Place(1, fig.x, fig.y, 0);
		Do("wait 1.5");
		Assert.Equal(0, StaticStorage.winner);
		Assert.StartsWith("level Score Screen", Screen());
	}

	[Fact]
	public void SurvivorLabelsCountLivesASkullMarksAPlayerOutWhoStaysOutAndTheLastStandingWins() {
		// pointLimit is set before the 4.1 s wait; in survivor mode the score label counts it down
		// as lives, and the 3.5 s waits let the victim respawn.
		OpenMatch(2, false, 3);
		MatchSettings.pointLimit = 2;
		Do("wait 4.1");
		Place(3, -40, 20, 0);
		Assert.Contains("UI/Player Bar(Clone)/Score(Clone) (-16.0, -23.0) text \"2\"", Screen());

		Kill(1, 2);
		Assert.Contains("UI/Player Bar(Clone)/Score(Clone) (-16.0, -23.0) text \"1\"", Screen());
		Do("wait 3.5");
		Kill(1, 2);
		string screen = Screen();
		Assert.Contains("Skull(Clone) (-16.0, -22.8) sprite \"skull\"", screen);
		Do("wait 3.5");
		Assert.Null(Player(2));

		Kill(1, 3);
		Do("wait 3.5");
		Kill(1, 3);
		Do("wait 1");
		Assert.Equal(0, StaticStorage.winner);
		Assert.StartsWith("level Score Screen", Screen());
	}

	[Fact]
	public void ATimedClassicMatchCountsDownAndEndsAtZeroWithTheMostKillsWinning() {
		OpenMatch(0, false, 2, true);
		MatchSettings.matchLength = 5;
		Do("wait 4.1");
		Assert.Contains("text \"0:05\"", Screen());
		Do("wait 1");
		Assert.Contains("text \"0:04\"", Screen());

		// Player 2's one kill decides the match: the clock reads 0:00 4.62 s after it showed 0:05,
		// and 1.5 s later he is the winner.
		Kill(2, 1);
		Do("wait 3.62");
		Assert.Contains("text \"0:00\"", Screen());
		Do("wait 1.5");
		Assert.Equal(1, StaticStorage.winner);
		Assert.StartsWith("level Score Screen", Screen());
	}

	[Fact]
	public void ATeamReachingThePointLimitWinsAndTheScoreScreenShowsTheTilesAndGoesBack() {
		OpenMatch(0, true, 4);
		MatchSettings.pointLimit = 2;
		Do("wait 4.1");
		Place(3, -40, 20, 0);
		Place(4, 40, 20, 0);
		Kill(1, 2);
		Do("wait 3.5");
		//one shot kills both rogues at once: the second kill comes after the end and counts for nothing
		Place(4, 15, -20.2f, 0);
		Kill(1, 2);
		Do("wait 1.6");

		string screen = Screen();
		// Tiles are 16 units apart from x -40, so tile 2 is at -24 and tile 4 at 8, with no tile 5
		// for four players; teamWin plays just once.
		Assert.StartsWith("level Score Screen", screen);
		Assert.Contains("Tiles/Tile 1/Kills (-40.0, 5.0) text \"2\"", screen);
		Assert.Contains("Tiles/Tile 2/Deaths (-24.0, 0.0) text \"1\"", screen);
		Assert.Contains("Tiles/Tile 1/Streak (-40.0, -5.0) text \"2\"", screen);
		Assert.Contains("Tiles/Tile 1/MVP", screen);
		Assert.Contains("Tiles/Tile 1/Winner", screen);
		Assert.DoesNotContain("Tile 2/Winner", screen);
		Assert.Contains("Tiles/Tile 4/Deaths (8.0, 0.0) text \"1\"", screen);
		Assert.DoesNotContain("Tile 5", screen);
		Assert.Contains("sound endGameMusic", screen);
		Assert.Single(Regex.Matches(screen, "sound teamWin"));

		Do("1 A\nwait 1.2");
		Assert.StartsWith("level MainMenu", Screen());
	}
}
