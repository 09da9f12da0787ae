using UnityEngine;
using InControl;

/// <summary>
/// Static, so these settings outlive scene loads and carry menu choices into the match.
/// </summary>
public static partial class MatchSettings {

	/**
	<summary> The game modes that PlayerScript tells apart: 1 is Hold the Tome, 3 is Fig of Power.</summary>
	**/
	public const int GAMEMODE_ARTIFACTS = 1;
	public const int GAMEMODE_BESTOF = 3;

	/**
	<summary> Number of players in the game.</summary>
	**/
	public static int numOfPlayers = 2;
	public static int matchLength;
	
	/**
	<summary> Array of input devices for players.</summary>
	**/
	public static InputDevice[] players;
	
	/**
	<summary> Which of the game modes will be played.</summary>
	**/
	public static int gameMode = 0;
	
	/**
	<summary> A setting for the time limit mode of the game;
	is it a time-limited or point-limited game.</summary>
	**/
	public static bool isTimeLimit = false;
	
	/**
	<summary> Points required to win if not using time-limit.</summary>
	**/
	public static int pointLimit = 15;
	public static int ctfMatchLength;
	public static bool isTeams = false;
	public static bool friendlyFire = false;
	public static int[] mapNumber = new int[2];
	public static bool[] powerUps = new bool[3]{true, true, true};
	public static int[] teams = new int[2]{0, 1};
	public static bool[] isMageArray = new bool[2]{true, false};
	/// <summary>
	/// Scales every clip played through SoundManager, so music is scaled twice: 0.4 * 0.5 = 0.2.
	/// </summary>
	public static float MASTER_VOLUME = 0.5f;
	public static float MUSIC_VOLUME = 0.4f;
	public static float SFX_VOLUME = 0.7f;
}
