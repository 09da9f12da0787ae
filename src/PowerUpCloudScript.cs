using UnityEngine;

public class PowerUpCloudScript : MonoBehaviour {
	
	//which powerup this is attached to
	public PowerUpScript parentScript;
	
	private tk2dSpriteAnimator animator;
	
	void Start () {		
		//handle cloud animation
		animator = GetComponent<tk2dSpriteAnimator>();
		// The cloud's animation event reveals the power-up at the moment the cloud is densest.
		animator.AnimationEventTriggered = onAnimationPeak;
		animator.AnimationCompleted = onFadeComplete;
		animator.Play("cloud");
	}
	
	//enable powerup sprite in parent, powerup didnt judt appear, it was in a cloud this whole time
	private void onAnimationPeak(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip, int id) {
		parentScript.enabled = true;
	}
	
	//kill cloud
	private void onFadeComplete(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip) {
		// Cleared before Destroy so the completion handler cannot run again on a destroyed object.
		animator.AnimationCompleted = null; //stop listening for animationCompletes now
		Destroy(gameObject);
	}
}
