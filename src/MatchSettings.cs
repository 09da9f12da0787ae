using UnityEngine;
using System;

/// <summary>
/// Match configuration shared through static fields, so the values survive scene loads; nothing
/// here is instance state despite the Serializable attribute.
/// </summary>
[Serializable]
public class MatchSettings {
    public static Player[] players;
    public static int numOfPlayers = 2;
    public static int gameMode;
    public static bool isTeams;
    public static int[] teams;
    public static int numOfTeams;
    public static int[] mapNumber;
    public static int matchLength = 60;
    public static int vaultingLimit = 1;
    public static int invincibilityDuration = 3;
    public static bool isTimeLimit = true;
    public static bool[] powerUps;
    public static int pointLimit;


    public static float MUSIC_VOLUME = 1;
    public static float SFX_VOLUME = 1;

    public static void TogglePowerUp(int num) {
        // Throws if powerUps has not been allocated or num is outside its length.
        powerUps[num] = !powerUps[num];
    }    
}
