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
}
