/*
 * Builds the match HUD under this object. Team play gets two team bars, plus score numbers in
 * modes 0 and 2 or tome bars in other modes. Free-for-all gets one player bar. A time slip is
 * added when a time limit is set.
 */
using UnityEngine;

public class UIScript : MonoBehaviour {

	private void Start () {
	    if(MatchSettings.isTeams) {
	        addUIElement("Mages Bar");
	        addUIElement("Rogues Bar");

			if (MatchSettings.gameMode == 0 || MatchSettings.gameMode == 2) {
				ScoreScript.Create(-1, new Vector2(-20.5f, 22.4f));
				ScoreScript.Create(-2, new Vector2(20.5f, 22.4f));
			} else {
				TomeScoreScript.Create(-1, new Vector2(-27.7f, 22.58f));
				TomeScoreScript.Create(-2, new Vector2(27.7f, 22.58f));
			}
	    } else {
	        addUIElement("Player Bar");
	    }

	    if(MatchSettings.isTimeLimit) {
	        addUIElement("Time Slip");
	    }
	}
	
	private void addUIElement(string elementPath) {
	    // Loads the prefab from "prefabs/ui/" plus the name and parents the new instance to this
	    // transform.
	    GameObject instance = Instantiate(Resources.Load("prefabs/ui/" + elementPath)) as GameObject;
	    instance.transform.parent = transform;
	}
}
