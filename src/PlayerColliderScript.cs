/*
 * Handles a player picking up the tome. On a trigger with a "Tome"-tagged object it plays a pickup
 * sound, destroys the tome, and records in MainScript that this player now holds it. In game mode
 * 1 the sound depends on whether the player is a mage or a rogue, and otherwise a per-player clip
 * plays.
 */
using UnityEngine;

public class PlayerColliderScript : MonoBehaviour 
{
	private MainScript mScript;
	private PlayerScript pScript;
	
	void Start () 
	{
		mScript = Camera.main.GetComponent<MainScript>();
		pScript = GetComponentInParent<PlayerScript>();
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		//if the tome reaches the player
		if (other.CompareTag("Tome"))
		{
			
		    if (MatchSettings.gameMode == 1)
		    {
		        if (pScript.isMage == "m")
		        {
	                pScript.sm.PlayClip(SoundLibrary.i.mageGetTome, false, 1 * MatchSettings.SFX_VOLUME);
		        }
		        else
		        {
		            pScript.sm.PlayClip(SoundLibrary.i.rogueGetTome, false, 1 * MatchSettings.SFX_VOLUME);
		        }
		    }
		    else
		    {
                // playerNum is one-based, so it is shifted to index the clip and score arrays.
                pScript.sm.PlayClip(SoundLibrary.i.getFig[pScript.playerNum - 1], false, 1 * MatchSettings.SFX_VOLUME);
		    }
			//destroy the tome
			Destroy(other.gameObject);
			//make it so the player collecting it now has possession of it
			mScript.tomeStreakMarkers[pScript.playerNum-1] = mScript.playerTomeScores[pScript.playerNum-1];
			// Recording the score at pickup gives the streak marker a baseline for counting what
			// this player scores while holding the tome.
			mScript.isPossessed = true;
			mScript.playerWithPossession = pScript.playerNum;
		}
	}
}
