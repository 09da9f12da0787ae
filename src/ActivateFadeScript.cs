/*
 * Fades the attached sprite's color to white over half a second, then adds a UIFadeScript
 * component once the fade ends.
 */
using UnityEngine;

public class ActivateFadeScript : MonoBehaviour {
    private tk2dSprite sprite;

	// Use this for initialization
	void Start () {
        sprite = GetComponent<tk2dSprite>();
	}
	
	/// <summary>
	/// Start must run first, since this reads the cached sprite.
	/// </summary>
	void activate () {
        iTween.ValueTo(gameObject, iTween.Hash("from", sprite.color,
                                        "to", Color.white,
                                        "easetype", iTween.EaseType.easeInOutQuad,
                                        "time", 0.5f,
                                        "onupdate", "tweenColor",
                                        "oncomplete", "onActivationComplete"
                                        ));
	}

    /// <summary>
    /// iTween calls this by name on each update, passing the interpolated color.
    /// </summary>
    private void tweenColor(Color c) {
        sprite.color = c;
    }

    private void onActivationComplete() {
        gameObject.AddComponent("UIFadeScript");
    }
}
