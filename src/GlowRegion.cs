/*
 * Pulses a sprite's alpha between 0.7 and 1 for as long as the object stays active. Each iTween
 * value tween calls startTween again when it completes, passing the opposite direction, and iTween
 * passes every intermediate value to tweenColor. The two flags pair each OnEnable with an
 * OnDisable, so a new tween chain starts only after a disable has stopped the previous one.
 */
using UnityEngine;

public class GlowRegion : MonoBehaviour {
    /// <summary>
    /// START_OPACITY and TARGET_OPACITY bound the alpha; TWEEN_TIME is the length in seconds of one
    /// half of the pulse.
    /// </summary>
    private const float START_OPACITY = 0.7f,
                        TARGET_OPACITY = 1f,
                        TWEEN_TIME = 0.7f;
    private tk2dSprite sprite;
    /// <summary>
    /// startTween sets realEnable false and OnDisable sets it true again; OnEnable sets realDisable
    /// true and OnDisable clears it once iTween.Stop has run.
    /// </summary>
    private bool realEnable = true, realDisable = true;

    private void OnEnable() {
        if(realEnable) {
            // The sprite is fetched before the first tween starts, so tweenColor has something to
            // colour.
            sprite = GetComponent<tk2dSprite>();
            startTween(true);
            realEnable = false;
        }
        realDisable = true;
    }

    private void OnDisable() {
        if(realDisable) {
            iTween.Stop(gameObject);
            realDisable = false;
        }
        realEnable = true;
    }

    private void startTween(bool tweenState) {
        if(tweenState) {
            // Fades up. oncompleteparams passes false, so the next call fades down, and that call
            // passes true again.
            iTween.ValueTo(gameObject, iTween.Hash(
                "name", "glow",
                "from", START_OPACITY,
                "to", TARGET_OPACITY,
                "time", TWEEN_TIME,
                "oncomplete", "startTween",
                "oncompletetarget", gameObject,
                "oncompleteparams", !tweenState,
                "onupdate", "tweenColor",
                "onupdatetarget", gameObject,
                "easetype", iTween.EaseType.linear
                ));
        } else {
            iTween.ValueTo(gameObject, iTween.Hash(
                "name", "glow",
                "from", TARGET_OPACITY,
                "to", START_OPACITY,
                "time", TWEEN_TIME,
                "oncomplete", "startTween",
                "oncompletetarget", gameObject,
                "oncompleteparams", !tweenState,
                "onupdate", "tweenColor",
                "onupdatetarget", gameObject,
                "easetype", iTween.EaseType.linear));
        }
    }

    /// <summary>
    /// Only alpha changes; the colour stays white.
    /// </summary>
    private void tweenColor(float newOpacity) {
        sprite.color = new Color(1, 1, 1, newOpacity);
    }
}
