using UnityEngine;

/// <summary>
/// This script stores the state of the match, such as the pause state and the scores
/// </summary>
public static class StaticStorage{
	public static bool isPaused;
	public static bool isControlsMenu;
	
	/// <summary>
	/// These arrays start null and must be allocated before a match writes scores.
	/// </summary>
	public static int[] playerKills;
	public static int[] playerDeaths;
	public static int[] teamKills;
	public static float[] playerTomeScores;
	public static float[] teamTomeScores;
	public static int winner;
	
	public static int[] streaks;

	public static bool justStartedGame = true; // this is true if this is the first score screen in this match
	
	public static int bodySortingLayer; //used to sort players visually based on tomes
	public static bool isFirstTime; //used indicate that it is the first time playing
}
