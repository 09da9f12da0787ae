/*
 * Pulses the sprite's scale between 1 and 1.15 while the object is enabled. startTween(true) grows
 * the sprite and startTween(false) shrinks it, each over 0.3 s. Each tween's completion calls
 * startTween with the opposite flag, so growing and shrinking alternate without end. All tweens
 * share one name, so starting a new one stops the one before.
 */
using UnityEngine;

public class PressStartToContinue : MonoBehaviour {

	const float TARGET_SCALE = 1.15f;
	const float SCALE_TIME = 0.3f;

	tk2dSprite sprite;

	void OnEnable() {
		sprite = GetComponent<tk2dSprite>();
		startTween(true);
	}

	void startTween(bool tweenState) {
		// Re-enabling the object mid-pulse would otherwise leave two pulses running at once.
		iTween.StopByName("pressStartToContinue");
		if (tweenState) {
			iTween.ValueTo(gameObject,
                  	iTween.Hash("name", "pressStartToContinue",
                              "from", 1f,
                              "to", TARGET_SCALE,
                              "time", SCALE_TIME,
                              "oncomplete", "startTween",
                              "oncompletetarget", gameObject,
                              "oncompleteparams", !tweenState,
                              "onupdate", "tweenScale",
                              "onupdatetarget", gameObject));
		}
		else {
			iTween.ValueTo(gameObject,
			               iTween.Hash("name", "pressStartToContinue",
			            "from", TARGET_SCALE,
			            "to", 1f,
			            "time", SCALE_TIME,
			            "oncomplete", "startTween",
			            "oncompletetarget", gameObject,
			            "oncompleteparams", !tweenState,
			            "onupdate", "tweenScale",
			            "onupdatetarget", gameObject));
		}
	}

	void tweenScale(float newScale) {
		// Only x and y are scaled; z stays at 1.
		sprite.scale = new Vector3(newScale, newScale, 1);
	}
}
