/*
 * Holds every sound clip in the game as inspector-assigned fields, reached from other scripts
 * through a static reference. Single clips cover one-off cues, while arrays hold variants of the
 * same event that callers can choose from. Groups include the match countdown, class attacks,
 * music, deaths, tome and fig pickups, footsteps per ground type, projectile impacts, announcer
 * lines and menu feedback.
 */
using UnityEngine;

public class SoundLibrary : MonoBehaviour {
	
	/// <summary>
	/// Static handle set in Awake, so the clips can be read as SoundLibrary.i.clip; it stays null
	/// until that Awake has run, and a later instance replaces it.
	/// </summary>
	public static SoundLibrary i;
	
	public AudioClip countDown;
	public AudioClip go;
	
	public AudioClip[] mageAttack;
	public AudioClip[] magePowerAttack;
	public AudioClip[] rogueAttack;
	public AudioClip[] roguePowerAttack;
	
	public AudioClip themeMusic;
	/// <summary>
	/// SoundManager.ShuffleGameMusic picks one entry from this array by a uniform random index, so
	/// the array must not be empty.
	/// </summary>
	public AudioClip[] gameMusic;
	
	public AudioClip respawn;
	public AudioClip[] die;
	
	public AudioClip powerUpRespawn;
	public AudioClip getPowerUp;
	public AudioClip mageGetTome;
	public AudioClip rogueGetTome;
	public AudioClip dropTome;
	
	public AudioClip[] ambience;
	
	public AudioClip[] roadFootsteps;
	public AudioClip[] grassFootsteps;
	public AudioClip[] desertFootsteps;
	public AudioClip[] dungeonFootsteps;
	
	public AudioClip projectileMageMage;
	public AudioClip projectileMageRogue;
	public AudioClip projectileRogueRogue;
	public AudioClip projectileMageCol;
	public AudioClip projectileRogueCol;
	public AudioClip deflectMage;
	public AudioClip deflectRogue;
	public AudioClip[] hitByMage;
	public AudioClip[] hitByRogue;
	public AudioClip[] getFig;
	public AudioClip[] dropFig;
	public AudioClip[] spawnFig;
	public AudioClip[] invincibilityImpact;
	public AudioClip[] projectileMageShield;
	public AudioClip[] projectileRogueShield;
	
	public AudioClip[] slain;
	public AudioClip[] playerWin;
	public AudioClip[] teamWin;
	public AudioClip[] suddenDeath;
	
	public AudioClip countdownTick;
	public AudioClip countdownEnd;
	public AudioClip suddenDeathEvent;
	public AudioClip suddenDeathLoop;
	public AudioClip shieldUp;
	public AudioClip shieldDown;
	
	public AudioClip[] endGameMusic;
	
	//MENU
	public AudioClip navigateMenu;
	public AudioClip selectMenu;
	public AudioClip[] join;
	public AudioClip[] joinVoice;
	public AudioClip menuOpen;
	public AudioClip menuClose;
	public AudioClip startMatch;
	public AudioClip back;
	public AudioClip killStreak;
	
	void Awake () {
		i = this;
	}
}
