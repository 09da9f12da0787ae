/*
 * Holds shared match configuration in static fields; TogglePowerUp flips a single flag of the
 * powerUps array by index.
 */
using UnityEngine;
using System;

[Serializable]
public static partial class MatchSettings {
    public static int numOfTeams;
    public static int vaultingLimit = 1;
    public static int invincibilityDuration = 3;

    public static void TogglePowerUp(int num) {
        powerUps[num] = !powerUps[num];
    }    
}
