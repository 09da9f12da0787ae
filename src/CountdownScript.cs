/*
 * Plays a 3-2-1-go countdown, advancing one step on each playAnim call. While count is 3, 2 or 1,
 * a call plays the countdown clip, sets channel 0's volume for that step, shows that digit's
 * animation and lowers count. The call after count reaches zero plays the go clip and shuffles the
 * game music. It then fades the sprite to transparent and destroys the object when the fade
 * completes.
 */
using UnityEngine;

public class CountdownScript : MonoBehaviour {

	tk2dSpriteAnimator animator = null;
	tk2dSprite sprite = null;
	int count = 3;
	SoundManager sm;

	// Use this for initialization
	void Start () {
		animator = GetComponent<tk2dSpriteAnimator>();
		sprite = GetComponent<tk2dSprite>();
		sm = SoundManager.GetSingleton();
	}

	void playAnim() {
		// Channel 0 is stopped at the start of every step, including the final go step.
		sm.StopChannel(0);

		if (count > 0) {
			sm.PlayClip(SoundLibrary.i.countDown, 1, false, 1);
			// Volume on channel 0 rises with each step: 0.6, 0.8 and then 1 times SFX_VOLUME as
			// count goes 3, 2, 1.
			switch (count) {
			case 3:
				sm.SetVolume(0, .6f * MatchSettings.SFX_VOLUME);
				break;
			case 2:
				sm.SetVolume(0, .8f * MatchSettings.SFX_VOLUME);
				break;
			case 1:
				sm.SetVolume(0, 1 * MatchSettings.SFX_VOLUME);
				break;
			}
			// Animations are named by the digit alone, so count 2 plays "2".
			animator.Play(count + "");
			count--;
		}
		else {
			sm.PlayClip(SoundLibrary.i.go, 1, false, .6f * MatchSettings.SFX_VOLUME);
			sm.ShuffleGameMusic();
			// Fades only alpha to 0 over 0.3 s from the current colour; onTweenComplete then
			// destroys the object.
			iTween.ValueTo(gameObject, iTween.Hash("from", sprite.color, "to", new Color(1, 1, 1, 0),
			                                       "onupdate", "tweenColor",
			                                       "oncomplete", "onTweenComplete", "easetype", iTween.EaseType.linear, "time", .3f));
		}
	}

	void tweenColor(Color c) {
		sprite.color = c;
	}

	void onTweenComplete() {
		Destroy(gameObject);
	}
}
