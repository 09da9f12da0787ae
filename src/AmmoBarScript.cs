/*
 * Shows a player's ammo fill and fades the whole bar in and out around a hide timer. Update sizes
 * the fill to the parent player's ammoAmount every frame, whether or not the bar is visible.
 * showBar decides from the sprite colour and isDeactivating: a clear bar fades in, a fade-out is
 * reversed, and a fully white bar restarts the timer. Fade-in completion starts the timer, and
 * OnTimerComplete fades the bar out; both tweens drive tweenColor, which colours both sprites
 * together.
 */
using UnityEngine;

public class AmmoBarScript : MonoBehaviour {
	
	tk2dSprite sprite;
	tk2dClippedSprite ammoSprite;
	ORTimer timer;
	PlayerScript pScript;
	bool isDeactivating = false;
	
	// Use this for initialization
	void Start () {
		sprite = GetComponent<tk2dSprite>();
		ammoSprite = GetComponentInChildren<tk2dClippedSprite>();
		timer = GetComponent<ORTimer>();
		pScript = transform.GetComponentInParent<PlayerScript>();
	}
	
	// Update is called once per frame
	void Update () {
		// ammoAmount is used directly as the horizontal clip fraction, so 0.6 shows the left 60
		// percent of the fill.
		ammoSprite.clipTopRight = new Vector2(pScript.ammoAmount, 1);
	}
	
	void showBar() {
		// A colour between clear and white while isDeactivating is false means a fade-in is
		// running; no branch matches, so the call does nothing and that fade-in's own timer start
		// stands.
		if (sprite.color == Color.clear) {
			activate();
		}
		else if (isDeactivating) {
			// The fade-out tween is stopped, so only the fade-in sets the colour.
			iTween.Stop(gameObject);
			isDeactivating = false;
			activate();
		}
		else if (sprite.color == Color.white) {
			beginTimer();
		}
	}
	
	void activate() {
		// Starting from the current colour lets an interrupted fade-out turn around from its
		// partial alpha instead of jumping back to clear.
		iTween.ValueTo(gameObject, iTween.Hash("from", sprite.color, "to", Color.white,
		                                       "onupdate", "tweenColor",
		                                       "oncomplete", "beginTimer", "time", 0.2f, "easetype", iTween.EaseType.linear));
	}
	
	void deactivate() {
		// This flag is the only thing that tells a fade-out apart from a fade-in, since both leave
		// the colour somewhere between clear and white.
		isDeactivating = true;
		iTween.ValueTo(gameObject, iTween.Hash("name", "deactivationTween", "from", Color.white, "to", Color.clear,
		                                       "onupdate", "tweenColor",
		                                       "oncomplete", "finishDeactivation", "time", 0.2f, "easetype", iTween.EaseType.linear));
	}
	
	void beginTimer() {
		timer.ResetTimer();
		timer.StartTimer();
	}
	
	void finishDeactivation() {
		isDeactivating = false;
	}
	
	void OnTimerComplete() {
		deactivate();
	}
	
	void tweenColor(Color c) {
		sprite.color = c;
		ammoSprite.color = c;
	}
}
