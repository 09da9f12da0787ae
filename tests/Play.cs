using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Drives the game through the host as a player does: typed commands in, the screen out.</summary>
public static class Play {
	static Play() {
		string folder = Directory.CreateTempSubdirectory("game-tests").FullName;
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(folder, "prefs"));
	}

	/// <summary>A launch of the program with no saved settings, on the main menu.</summary>
	public static void FirstLaunch() {
		File.Delete(PlayerPrefs.path);
		Relaunch();
	}

	/// <summary>A launch that reads the settings file again, on the main menu.</summary>
	public static void Relaunch() {
		while (UnityEngine.Object.FindObjectsOfType<AutoFade>().Length > 0) {
			Host.Frames(1);
		}
		PlayerPrefs.Reload();
		Host.Launch();
		Host.Frames(2);
	}

	/// <summary>Carries out the commands, one a line, and returns what the last of them printed.</summary>
	public static string Do(string commands) {
		string printed = "";
		foreach (string line in commands.Split('\n')) {
			printed = Host.Run(line);
		}
		return printed;
	}

	public static string Screen() { return Host.Show(); }

	public static GameObject Find(string name) {
		return Array.Find(Engine.Objects(), go => go.name == name);
	}

	public static void Sees(string line) { Assert.Contains(line, Screen()); }

	/// <summary>Opens the match as the map menu leaves it, for pads 1 to count (odd slots mages, and
	/// in teams the mages' side), with no power-ups, and plays it to the countdown's go.</summary>
	public static void StartMatch(int mode, bool teams, int count, bool timed = false) {
		OpenMatch(mode, teams, count, timed);
		Do("wait 4.1");
	}

	/// <summary>Opens the match scene as the map menu leaves it, before its countdown.</summary>
	public static void OpenMatch(int mode, bool teams, int count, bool timed = false) {
		FirstLaunch();
		MatchSettings.gameMode = mode;
		MatchSettings.isTeams = teams;
		MatchSettings.isTimeLimit = timed;
		MatchSettings.matchLength = 60;
		MatchSettings.pointLimit = 10;
		MatchSettings.ctfMatchLength = 0;
		MatchSettings.friendlyFire = false;
		MatchSettings.powerUps = new bool[3];
		MatchSettings.numOfPlayers = count;
		MatchSettings.players = new InControl.InputDevice[6];
		MatchSettings.isMageArray = new bool[6];
		MatchSettings.teams = new int[6];
		for (int i = 0; i < count; i++) {
			MatchSettings.players[i] = Host.pads[i + 1];
			MatchSettings.isMageArray[i] = i % 2 == 0;
			MatchSettings.teams[i] = i % 2;
		}
		MatchSettings.mapNumber = new int[] { 0, 0 };
		for (int i = 0; i < 64; i++) {
			SoundManager.GetSingleton().StopChannel(i);
		}
		Time.timeScale = 0;
		Engine.LoadLevel(Engine.LevelIndex("MainScene"));
	}

	public static PlayerScript Player(int playerNum) {
		return Array.Find(UnityEngine.Object.FindObjectsOfType<PlayerScript>(), p => p.playerNum == playerNum);
	}

	/// <summary>Puts a player at a point, facing an angle (0 up, 270 right).</summary>
	public static PlayerScript Place(int playerNum, float x, float y, float angle) {
		PlayerScript player = Player(playerNum);
		player.transform.position = new Vector3(x, y);
		player.GetComponent<Rigidbody2D>().rotation = angle;
		return player;
	}

	/// <summary>The killer shoots the victim from close by; both must be up and the victim not
	/// invulnerable.</summary>
	public static void Kill(int killer, int victim) {
		Place(killer, 0, -18, 270);
		Place(victim, 15, -19.6f, 0);
		Do(killer + " RB\nwait 0.4");
	}
}
