/*
 * Runs a player's shield. activate plays a raise animation and deactivate fades the sprite out
 * with a tween. inProgress marks a running transition; requests made during one are queued in two
 * flags, the latest request winning, and are carried out when the transition ends. Finishing the
 * raise starts a timer that is the deflect window: enemy projectiles hit while it runs are
 * deflected, and otherwise they are destroyed. Every hit costs ammo, and Update drops the shield
 * once ammo reaches zero.
 */
using UnityEngine;

public class BlockScript : MonoBehaviour {

	/// <summary>
	/// True from the start of a raise or fade until its completion callback; any activate or
	/// deactivate called in that time is queued instead of run.
	/// </summary>
	bool inProgress = false;
	/// <summary>
	/// At most one of the two queue flags is set, because each request clears the other.
	/// </summary>
	bool awaitingActivate = false;
	bool awaitingDeactivate = false;
	ORTimer timer;
	tk2dSprite sprite;
	tk2dSpriteAnimator animator;
	PlayerScript player;
	int playerNum;
	string isMage;
	bool colliderEnabled = false;
	SoundManager sm;

	void Start() {
		sm = SoundManager.GetSingleton();
		player = GetComponentInParent<PlayerScript>();
		playerNum = player.playerNum;
		isMage = player.isMage;
		// The layer name is built from the player number, so player 2's shield goes on "Block2".
		gameObject.layer = LayerMask.NameToLayer("Block" + playerNum);
		timer = GetComponent<ORTimer>();
		sprite = GetComponent<tk2dSprite>();
		animator = GetComponent<tk2dSpriteAnimator>();
	}

	void Update() {
		// The collider follows colliderEnabled every frame. It turns on at the start of a raise
		// and turns off only when the fade-out finishes, so the shield still blocks while it
		// fades.
		collider2D.enabled = colliderEnabled;

		// At zero ammo the shield is dropped if the player is blocking, and the player is marked
		// as holding the trigger on every frame this stays true.
		if (player.ammoAmount <= 0) {
			if (player.isBlocking) {
				deactivate();
			}

			player.isStubbornlyHoldingLeftTrigger = true;
		}
	}

	public void activate() {
		if (!inProgress) {
			sm.PlayClip(SoundLibrary.i.shieldUp, false, .2f * MatchSettings.SFX_VOLUME);
			colliderEnabled = true;
			inProgress = true;
			sprite.color = Color.white;
			// The raise ends through the animator's completion delegate. A hit arriving after the
			// raise has finished replaces this delegate with the deflect handler.
			animator.AnimationCompleted = tweenBlockFinishTrue;
			animator.Play(isMage + " activate");
		}
		else {
			awaitingActivate = true;
			awaitingDeactivate = false;
		}
	}

	public void deactivate() {
		// Every deactivate closes the deflect window at once, even when the fade-out itself only
		// gets queued.
		timer.StopTimer();
		timer.ResetTimer();

		if (!inProgress) {
			sm.PlayClip(SoundLibrary.i.shieldDown, false, .2f * MatchSettings.SFX_VOLUME);
			inProgress = true;
			iTween.ValueTo(gameObject, iTween.Hash("from", Color.white, "to", Color.clear,
		                                       "onupdate", "tweenBlock",
		                                       "oncomplete", "tweenBlockFinishFalse", "time", 0.2f, "easetype", iTween.EaseType.linear));
		}
		else {
			awaitingActivate = false;
			awaitingDeactivate = true;
		}
	}

	void tweenBlock(Color c) {
		sprite.color = c;
	}

	/// <summary>
	/// Ends a deflect animation. A queued activate is run, but a queued deactivate is cleared
	/// without being carried out.
	/// </summary>
	void onDeflectAnimComplete(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip) {
		inProgress = false;
		if (awaitingActivate) {
			activate();
		}
		awaitingActivate = false;
		awaitingDeactivate = false;

		animator.AnimationCompleted = null;

		animator.Play(isMage + " idle");
	}

	/// <summary>
	/// inProgress is cleared before the queued deactivate runs, so that call starts the fade now
	/// instead of queuing itself again.
	/// </summary>
	void tweenBlockFinishTrue(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip) {
		animator.Play(isMage + " idle");
		inProgress = false;
		// The deflect window starts only once the raise animation has finished, and a queued
		// deactivate closes it again.
		timer.StartTimer();
		if (awaitingDeactivate) {
			deactivate();
		}
		awaitingActivate = false;
		awaitingDeactivate = false;
		animator.AnimationCompleted = null;
	}

	void tweenBlockFinishFalse() {
		sprite.color = Color.clear;
		colliderEnabled = false;
		inProgress = false;
		// inProgress is already false here, so a queued activate starts its raise immediately.
		if (awaitingActivate) {
			activate();
		}
		awaitingActivate = false;
		awaitingDeactivate = false;
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.transform.CompareTag("Projectile")) {
			ProjectileScript pScript = coll.transform.GetComponent<ProjectileScript>();
			if (pScript.playerNum != playerNum) { // Shield is blocking the projectile

					// A hit during the raise keeps the raise's completion, which opens the deflect
					// window and carries out a queued request once the deflect clip ends.
					if (animator.AnimationCompleted != tweenBlockFinishTrue) {
						animator.AnimationCompleted = onDeflectAnimComplete;
					}
					animator.Play(isMage + " deflect");

				// Every blocked hit costs 0.2 ammo, deflected or not. A full bar of 1 lasts about
				// five hits before Update drops the shield.
				player.ammoAmount -= .2f;
				// Asks the ammo bar to show itself, or to restart its hide timer if it is already
				// showing.
				player.ammoBar.SendMessage("showBar");

				// The window runs only from the end of the raise until the timer ends or
				// deactivate stops it.
				if (timer.isRunning) { // It is a shield timing... deflect the projectile
					pScript.deflect(playerNum);
				}
				else { // He might as well have wasted his ammo!
					if (pScript.isMage == "m") {
						player.sm.PlayClip(SoundLibrary.i.projectileMageShield[Random.Range(0, SoundLibrary.i.projectileMageShield.Length)], false, 1f * MatchSettings.SFX_VOLUME);
					}
					else {
						player.sm.PlayClip(SoundLibrary.i.projectileRogueShield[Random.Range(0, SoundLibrary.i.projectileRogueShield.Length)], false, 1f * MatchSettings.SFX_VOLUME);
					}

					// A projectile that is not deflected is replaced by a "destroy" effect at its
					// position and removed.
					BasicEffectScript.Create((Vector2)coll.transform.position, "destroy");
					Destroy(coll.gameObject);
				}
			}
		}
	}
}
