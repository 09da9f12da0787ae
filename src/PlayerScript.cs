/*
 * Drives one player character. Each frame, Update reads that player's InControl device into the
 * stick fields, sorts the movement direction against the body's facing into one of four quadrants,
 * handles blocking, shooting and ammo, and picks the sprite clip. FixedUpdate turns the stored
 * stick values into Rigidbody2D velocity and rotation. Fields such as xleft/yleft,
 * directionQuadrant, isInGrass and activePowerups carry state between the frame, physics and
 * trigger callbacks. A hit arrives through handleProjectile, which can call the private die
 * overload; the death clip's completion callback then spawns a body effect and destroys the
 * object. Create sets playerNum, isMage and isEnabled before Start runs, and Start builds the tag
 * and clip prefix from them.
 */
using UnityEngine;
using InControl;

/*
 * 0 = front middle
 * 1 = front right
 * 2 = front left
 * 3 = back middle
 * then back to 0 as it rotates.
 */

public class PlayerScript : MonoBehaviour {
	//constants
	private const float RUN_VELOCITY = 35f;
	/// <summary>
	/// Half-width in degrees of the front sector: a move within ±45° of the facing counts as
	/// quadrant 0, and beyond ±135° counts as quadrant 3.
	/// </summary>
	private const float DIRECTION_QUADRANT_FRONT_ANGLE = 45f;
	private const float DIRECTION_QUADRANT_BACK_ANGLE = 135f;
	public const float SHOT_COST = 0.1f;
	/// <summary>
	/// Added per second while ammo is below 1, so one 0.1 shot takes one second to refill and an
	/// empty bar takes ten seconds.
	/// </summary>
	private const float AMMO_RECHARGE_RATE = 0.1f; //seconds
	private const float PROJECTILE_INSTANTIATION_OFFSET_X = 1.6f;
	private const float PROJECTILE_INSTANTIATION_OFFSET_Y = 0.3f;
	private const float KNOCKBACK_FORCE = 15f;
	private const float GRASS_ANIM_SPAWN_TIME = 0.5f;
	private const float LEAF_ANIM_SPAWN_TIME = 0.2f;
	private const int INVULNERABILITY_TIME = 1;
	/// <summary>
	/// Measured in world units travelled, not time: one footstep sound plays per 8 units moved.
	/// </summary>
	private const float FOOTSTEP_DISTANCE_INTERVAL = 8f;
	/// <summary>
	/// Built in Start as "p" + playerNum + " " + isMage + " ", for example "p2 m ". Every clip name
	/// is this prefix plus a suffix such as "run", and Update strips the prefix back off with
	/// Substring.
	/// </summary>
	private string ANIMATION_PREFIX;

	/// <summary>
	/// Loaded once when the class is first used and shared by every Create call.
	/// </summary>
	public static Object prefab = Resources.Load("prefabs/Player");

	//editor public
	public int playerNum;
	/// <summary>
	/// "m" selects the mage sounds and muzzle offsets, and any other value selects the rogue ones.
	/// It is also part of the clip prefix and is passed to projectiles.
	/// </summary>
	public string isMage = "m";
	/// <summary>
	/// Kept in the range 0 to 1: shots subtract SHOT_COST, recharge clamps at 1, and the pickup
	/// tween targets 1.
	/// </summary>
	public float ammoAmount = 1f;
	public GameObject ammoBar;
	public GameObject tomeIcon;
	private tk2dSpriteAnimator tomeAnimator;
	public GameObject invulnerabilityPowerUpShield;
	
	//private instance vars
	private int directionQuadrant;

	/// <summary>
	/// Left-stick (movement) and right-stick (aim) values for this frame. Update writes them and
	/// FixedUpdate reads them. The left stick keeps its last value while isEnabled is false, so it
	/// stays 0 until the player is enabled.
	/// </summary>
	private float xleft, yleft, xright, yright;

	//control state
	public bool isBlocking;
	/// <summary>
	/// While true, this blocks both blocking and shooting until the left trigger is released, which
	/// clears it.
	/// </summary>
	public bool isStubbornlyHoldingLeftTrigger;

	//bool used to help registering new button presses only once
	private bool isShooting;

	//if player is running in the grass
	private bool isInGrass;

	//if player can move yet
	public bool isEnabled;

	//rotating vars
	private tk2dSpriteAnimator animator;
	public GameObject block;
	/// <summary>
	/// SmoothDamp's running velocity for the body angle. It must persist between FixedUpdate calls
	/// for the damping to work.
	/// </summary>
	private float rotateVelocity;

	//other vars
	private MainScript mScript;
	/// <summary>
	/// Suffix of the clip that was playing when this frame's Update began, read before any
	/// playAnimation call this frame.
	/// </summary>
	private string lastPlayedClip;
	private float currentAnimMaxFrameRate;

	//powerup stuff
	private bool[] activePowerups = new bool[2] {false, false};
	private float grassTimer;
	private float leafTimer;
	public GameObject invulnerabilityCloud;
	public bool isInvulnerable;
	private JoesTrailRenderer trailRenderer;
	public ORTimer raisinTimer;
	public ORTimer cabbageTimer;

	public SoundManager sm;

	/// <summary>
	/// Distance left until the next footstep. Update subtracts the distance moved since the
	/// previous frame, using oldPosition.
	/// </summary>
	private float footstepTimer;
	private Vector3 oldPosition;
	
	//INITIALIZATION
	void Start () {
		sm = SoundManager.GetSingleton();
		mScript = Camera.main.GetComponent<MainScript>();
		// Tag is "Player" plus the 1-based number, for example "Player1". Children get the same
		// tag.
		tag = "Player" + playerNum;
		//tag kids to match parent tag
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).tag = tag;
		}

		if (MatchSettings.gameMode == 0 || MatchSettings.gameMode == 2) {
			Destroy(tomeIcon); //remove tome icon for modes that don't need it
		}
		else {
			tomeAnimator = tomeIcon.GetComponent<tk2dSpriteAnimator>();
		}

		// playerNum and isMage must already be set, which Create does before Start runs.
		ANIMATION_PREFIX = "p" + playerNum + " " + isMage + " ";

		animator = GetComponent<tk2dSpriteAnimator>();

		trailRenderer = GetComponent<JoesTrailRenderer>();

		footstepTimer = FOOTSTEP_DISTANCE_INTERVAL;
		oldPosition = transform.position;
	}
	
	void Update () {
		if (StaticStorage.isPaused) {
			return; //freeze player if paused
		}

		//footsteps
		footstepTimer -= Vector3.Distance(oldPosition, transform.position);
		if (footstepTimer <= 0f) {

			// The sound set is chosen by the first map number. For example, on map 0 a step inside
			// a grass trigger plays a grass clip at 0.3 volume, and otherwise a road clip at 0.1.
			// An unlisted map value plays nothing but still resets the timer.
			switch (MatchSettings.mapNumber [0]) { 
				case 0:
					if (isInGrass) {
						sm.PlayClip (SoundLibrary.i.grassFootsteps [Random.Range (0, SoundLibrary.i.grassFootsteps.Length)], false, 0.3f * MatchSettings.SFX_VOLUME);
					} else {
						sm.PlayClip (SoundLibrary.i.roadFootsteps [Random.Range (0, SoundLibrary.i.roadFootsteps.Length)], false, 0.1f * MatchSettings.SFX_VOLUME);
					}
					break;
				case 1:
					sm.PlayClip (SoundLibrary.i.desertFootsteps [Random.Range (0, SoundLibrary.i.desertFootsteps.Length)], false, 0.05f * MatchSettings.SFX_VOLUME);
					break;
				case 2:
					sm.PlayClip (SoundLibrary.i.dungeonFootsteps [Random.Range (0, SoundLibrary.i.dungeonFootsteps.Length)], false, 0.1f * MatchSettings.SFX_VOLUME);
					break;
			}

			footstepTimer = FOOTSTEP_DISTANCE_INTERVAL;
		}
		oldPosition = transform.position;

		//grass powerup stuff
		if (activePowerups [1]) {
			// Reasserted every frame while the cabbage is active, so an earlier
			// OnInvulnerabilityComplete cannot leave the player vulnerable for longer than one
			// frame.
			isInvulnerable = true;
			invulnerabilityPowerUpShield.SetActive(true);

			// A leaf effect spawns roughly every 0.2 seconds, rotated to the body's facing.
			// Resetting the timer when the cabbage is off makes the first leaf wait a full
			// interval.
			if (leafTimer >= 0f) {
				leafTimer -= Time.deltaTime;
			} else {
				GameObject leaf = BasicEffectScript.Create(transform.position, "leaf");
				leaf.transform.rotation = Quaternion.Euler(0, 0, (GetComponent<Rigidbody2D>().rotation));

				leafTimer = LEAF_ANIM_SPAWN_TIME;
			}

		} else {
			leafTimer = LEAF_ANIM_SPAWN_TIME;
		}

		// playerNum is 1-based, while the device list is 0-based.
		InputDevice player = MatchSettings.players[playerNum - 1];
		//getting player input
		if (isEnabled) {
			xleft = player.Direction.X;
			yleft = player.Direction.Y;
		}

		if (player.Name == "Keyboard/Mouse") {
			// With keyboard and mouse, the aim vector is the world offset from the player to the
			// cursor instead of a stick value, so its length is in world units, not 0 to 1.
			Vector2 src = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
			xright = src.x;
			yright = src.y;
		} else {
			xright = player.RightStickX.Value;
			yright = player.RightStickY.Value;
		}

		//finding the players quadrant
		if (animator.CurrentClip != null) {
			lastPlayedClip = animator.CurrentClip.name.Substring(ANIMATION_PREFIX.Length);
		}

		// Both angles use getAngleFromVector's convention. Example: facing 0 while pushing left
		// gives thisAngle 90 and a distance of 90, which is quadrant 2 (strafe left). Pushing
		// right gives 270, which wraps to -90, quadrant 1.
		float thisAngle = getAngleFromVector(new Vector2(xleft, yleft));
		float shortestDistanceToTravel = getShortestDistanceBetweenAngles(thisAngle, GetComponent<Rigidbody2D>().rotation);
		
		if (shortestDistanceToTravel <= DIRECTION_QUADRANT_FRONT_ANGLE && shortestDistanceToTravel >= -DIRECTION_QUADRANT_FRONT_ANGLE) {
			directionQuadrant = 0;
		} else if (shortestDistanceToTravel < -DIRECTION_QUADRANT_FRONT_ANGLE && shortestDistanceToTravel > -DIRECTION_QUADRANT_BACK_ANGLE) {
			directionQuadrant = 1;
		} else if (shortestDistanceToTravel > DIRECTION_QUADRANT_FRONT_ANGLE && shortestDistanceToTravel < DIRECTION_QUADRANT_BACK_ANGLE) {
			directionQuadrant = 2;
		} else {
			directionQuadrant = 3;
		}

		//VARIOUS INPUTS

		//record whether or not player was blocking before this frame to allow for button hold detection
		bool oldIsBlocking = isBlocking;

		//handle block inputs
		isBlocking = false; //isBlocking renewed by controller polling

		// isShooting stays true until the attack clip completes, so a held or repeated press
		// cannot fire or block mid-attack. Blocking wins over firing in the same frame.
		if (!isShooting && !isStubbornlyHoldingLeftTrigger) {
			if (player.LeftTrigger.IsPressed) {
				isBlocking = true;
			} else if (player.RightTrigger.WasPressed || player.LeftBumper.WasPressed || player.RightBumper.WasPressed) {
				if (isEnabled) {
					// A press with less than 0.1 ammo does nothing, but the ammo bar is still
					// shown below.
					if (ammoAmount >= SHOT_COST) {
						isShooting = true;

						if (isMage == "m") {
							if (activePowerups[0]) {
								sm.PlayClip(SoundLibrary.i.magePowerAttack[Random.Range(0, SoundLibrary.i.magePowerAttack.Length)], false, 1 * MatchSettings.SFX_VOLUME);
							} else {
								sm.PlayClip(SoundLibrary.i.mageAttack[Random.Range(0, SoundLibrary.i.mageAttack.Length)], false, 1 * MatchSettings.SFX_VOLUME);
							}
						} else {
							if (activePowerups[0]) {
								sm.PlayClip(SoundLibrary.i.roguePowerAttack[Random.Range(0, SoundLibrary.i.roguePowerAttack.Length)], false, 1 * MatchSettings.SFX_VOLUME);
							} else {
								sm.PlayClip(SoundLibrary.i.rogueAttack[Random.Range(0, SoundLibrary.i.rogueAttack.Length)], false, 1 * MatchSettings.SFX_VOLUME);
							}
						}

						// Ammo is charged unless all of these hold: best-of mode, something
						// possessed, and this player is the holder. Holding the figurine therefore
						// makes shots free.
						if (!(MatchSettings.gameMode == MatchSettings.GAMEMODE_BESTOF && mScript.isPossessed) || mScript.playerWithPossession != playerNum) {
							ammoAmount -= SHOT_COST;
						}

						int shootSide;
						if (player.RightBumper.WasPressed) {
							shootSide = 1;
						} else if (player.LeftBumper.WasPressed) {
							shootSide = 2;
						} else {
							// The integer overload of Random.Range excludes the upper bound, so
							// this picks 1 or 2.
							shootSide = Random.Range(1, 3);
						}
						
						//play animation
						playAnimation("attack" + shootSide);
						if (shootSide == 2) {
							// From here on, side 2 becomes -1 so it mirrors the X offset. For
							// example, 1.6 becomes -1.6, which puts the projectile on the body's
							// left.
							shootSide = -1;
						}
						
						//instantiate projectile
						Vector2 instantiatePosition = transform.TransformPoint(PROJECTILE_INSTANTIATION_OFFSET_X * shootSide, PROJECTILE_INSTANTIATION_OFFSET_Y, 0);
						// The z component of the position carries the body's rotation into
						// ProjectileScript.Create.
						ProjectileScript.Create(playerNum, isMage, new Vector3(instantiatePosition.x, instantiatePosition.y, GetComponent<Rigidbody2D>().rotation), activePowerups[0]);
						
						//instantiate animation
						Vector2 muzzleLeafOffset;
						if (isMage == "m") {
							if (shootSide == 1) {
								muzzleLeafOffset = new Vector2(1.6f, 1.65f);
							} else {
								muzzleLeafOffset = new Vector2(-2, 1.65f);
							}
						} else {
							if (shootSide == 1) {
								muzzleLeafOffset = new Vector2(1.95f, 1.65f);
							} else {
								muzzleLeafOffset = new Vector2(-2.3f, 1.65f);
							}
						}

						string launchString = "launch";
						if (activePowerups[0]) {
							launchString += " epic";
						}

						// The effect name gets a random suffix from 0 to 2, for example "launch1",
						// or "launch epic2" while the raisin is active.
						GameObject muzzleLeaf = BasicEffectScript.Create(transform.TransformPoint(muzzleLeafOffset), launchString + Random.Range(0, 3));
						muzzleLeaf.transform.rotation = Quaternion.Euler(0, 0, GetComponent<Rigidbody2D>().rotation);
						
						//listen for animation end on this shot
						animator.AnimationCompleted = OnShootComplete; 
					}
					//deal with ammoBar
					if (!(MatchSettings.gameMode == MatchSettings.GAMEMODE_BESTOF && mScript.isPossessed) || mScript.playerWithPossession != playerNum) {
						ammoBar.SendMessage("showBar");
					}
				}
			}
		} else {
			if (isStubbornlyHoldingLeftTrigger && !player.LeftTrigger.IsPressed) {
				isStubbornlyHoldingLeftTrigger = false;
			}
		}

		if (player.Action1.WasPressed) {
			ammoBar.SendMessage("showBar");
		}

		//recharge ammo
		if (ammoAmount < 1f) {
			// Example: from 0.5, after 2 seconds the ammo is 0.7. The clamp keeps it from passing
			// 1.
			ammoAmount += Time.deltaTime * AMMO_RECHARGE_RATE;
			if (ammoAmount > 1f) {
				ammoAmount = 1f;
			}
		}
		
		//show blocking
		if (!oldIsBlocking && isBlocking) {
			block.SendMessage("activate");
		} else if (oldIsBlocking && !isBlocking) {
			block.SendMessage("deactivate");
		}
		
		//Animation stuff
		if (!isShooting && !isBlocking) { //movement
			// Squared speed is compared with 0.2, the value of LEAF_ANIM_SPAWN_TIME. Anything
			// slower plays idle.
			if (GetComponent<Rigidbody2D>().velocity.sqrMagnitude > LEAF_ANIM_SPAWN_TIME) {
				if (directionQuadrant == 0) {
					playAnimation("run");
				} else if (directionQuadrant == 1) {
					playAnimation("strafe right");
				} else if (directionQuadrant == 2) {
					playAnimation("strafe left");
				} else {
					playAnimation("run back");
				}
			} else {
				playAnimation("idle");
			}
			// Clearing the handler keeps a leftover attack handler from firing on a movement clip.
			animator.AnimationCompleted = null;
		} else if (isBlocking) { //blocking
			if (GetComponent<Rigidbody2D>().velocity.sqrMagnitude > LEAF_ANIM_SPAWN_TIME) {
				if (directionQuadrant == 0) {
					playAnimation("block run");
				} else if (directionQuadrant == 1) {
					playAnimation("block strafe right");
				} else if (directionQuadrant == 2) {
					playAnimation("block strafe left");
				} else {
					playAnimation("block run back");
				}
			} else {
				if (lastPlayedClip != "block stationary") {
					playAnimation("block stationary");
					// When switching from a moving block clip, the stationary block clip is frozen
					// on frame 2 instead of playing from the start.
					if (lastPlayedClip.Length >= 5 && lastPlayedClip.Substring(0, 5) == "block") {
						animator.SetFrame(2);
						animator.Stop();
					}
				}
			}
			animator.AnimationCompleted = null;
		}
		
		//set fig stuff
		if (MatchSettings.gameMode == MatchSettings.GAMEMODE_ARTIFACTS || MatchSettings.gameMode == MatchSettings.GAMEMODE_BESTOF) {
			if (mScript.isPossessed && mScript.playerWithPossession == playerNum) {
				// The streak is the score gained since the marker, scaled by a factor from the
				// match length. Example: a gain of 0.25 at length 1 gives 15 after the int cast.
				// The greatest streak keeps the maximum ever seen.
				float newStreak = mScript.playerTomeScores[playerNum - 1] - mScript.tomeStreakMarkers[playerNum - 1];
				switch (MatchSettings.ctfMatchLength) {
				case 0:
					newStreak *= 30;
					break;
				case 1:
					newStreak *= 60;
					break;
				case 2:
					newStreak *= 90;
					break;
				case 3:
					newStreak *= 120;
					break;
				}
				mScript.currentStreaks[playerNum - 1] = (int)newStreak;
				if (mScript.currentStreaks[playerNum - 1] > mScript.greatestStreaks[playerNum - 1]) {
					mScript.greatestStreaks[playerNum - 1] = mScript.currentStreaks[playerNum - 1];
				}
				
				tomeIcon.SetActive(true);
				if (MatchSettings.gameMode == MatchSettings.GAMEMODE_ARTIFACTS) {
					tomeAnimator.Play("tome icon");
				} else {
					tomeAnimator.Play("fig icon");
					// Holding the figurine grants the raisin power each frame. Nothing here turns
					// it off when the figurine is lost.
					activePowerups[0] = true;
				}
			} else {
				tomeIcon.SetActive(false);
			}
		}
		
		//run animation speed tied to speed
		if (animator.CurrentClip != null) {
			string newClipName = animator.CurrentClip.name.Substring(ANIMATION_PREFIX.Length);
			// Only running, strafing and moving block clips get speed-scaled playback. Idle,
			// attack, death and stationary block clips keep their own rate.
			if ((newClipName.Length >= 3 && newClipName.Substring(0, 3) == "run") ||
			    (newClipName.Length >= 5 && newClipName.Substring(0, 5) == "block" && newClipName != "block stationary") ||
			    (newClipName.Length >= 6 && newClipName.Substring(0, 6) == "strafe")) {
				currentAnimMaxFrameRate = animator.GetClipByName(ANIMATION_PREFIX + newClipName).fps;
				
				float minFrameRate = currentAnimMaxFrameRate * (0.3f);
				float velocity = new Vector2(xleft, yleft).sqrMagnitude;
				
				//provides a smooth transition between run animations
				animator.ClipFps =  (currentAnimMaxFrameRate - minFrameRate) * velocity + minFrameRate;
			}				
		}

		//trail renderer shitz
		if (activePowerups[0]) {
			trailRenderer.enabled = true;
		} else {
			trailRenderer.enabled = false;
		}
		if (activePowerups[0]) {
			// Applied after the speed scaling, so a run clip at full tilt with the raisin plays at
			// 1.3 times its fps.
			animator.ClipFps *= 1.3f;
		}
	}
	
	void FixedUpdate () {
		if (StaticStorage.isPaused) {
			return; //freeze player if paused
		}

		//screen boundaries
		transform.position = new Vector2(Mathf.Clamp(transform.position.x, -50, 50), Mathf.Clamp(transform.position.y, -27, 27));

		//handle directional input
		Vector2 velocity = new Vector2(xleft, yleft);
		GetComponent<Rigidbody2D>().velocity = velocity;
		GetComponent<Rigidbody2D>().velocity *= RUN_VELOCITY;
		if (activePowerups[0]) {
			// Multipliers stack. Example: full tilt backwards in grass with the raisin gives 35 ×
			// 2 × 0.8 × 0.75 = 42.
			GetComponent<Rigidbody2D>().velocity *= 2;
		}

		//slow when running in grass
		if (isInGrass) {
			GetComponent<Rigidbody2D>().velocity *= 0.8f;
			// The grass timer only counts down while the speed is above 1, so standing still in
			// grass spawns no effects.
			if (GetComponent<Rigidbody2D>().velocity.sqrMagnitude > 1) {
				grassTimer -= Time.fixedDeltaTime;
			}

			if (grassTimer <= 0) {
				int mapNum = 1;
				// The second map number picks between the two grass effect variants, but only on
				// map 0.
				if (MatchSettings.mapNumber[0] == 0 && MatchSettings.mapNumber[1] == 2) {
					mapNum = 2;
				}
				GameObject grass = BasicEffectScript.Create(transform.position, "grass" + mapNum);
				grass.transform.rotation = Quaternion.Euler(0, 0, (GetComponent<Rigidbody2D>().rotation - 180f));
				grassTimer = GRASS_ANIM_SPAWN_TIME;
			}
		} else {
			grassTimer = GRASS_ANIM_SPAWN_TIME;
		}
		
		//slow when running backwards
		if (directionQuadrant == 3) {
			GetComponent<Rigidbody2D>().velocity *= 0.75f;
		}
		
		//handle rotation input from right stick
		Vector2 rightStickPos = new Vector2(xright, yright);
		float deadzone = 0.35f;
		// This compares squared length, so the stick must be tilted past about 0.59. For mouse
		// aim, the cursor only has to be that far from the player in world units.
		if (rightStickPos.sqrMagnitude > deadzone) {
			GetComponent<Rigidbody2D>().WakeUp(); //give off the sleep
			float initialAngle = GetComponent<Rigidbody2D>().rotation;
			float angle = getAngleFromVector(rightStickPos);
			
			//get true difference between values
			float difference = angle - initialAngle;
			// Rewrites the target by ±360 so the turn goes the short way. Example: from 350 to a
			// target of 10, the difference is -340, so the target becomes 370 and the body turns
			// 20° forward.
			if (difference > 180) {
				angle -= 360;
			} else if (difference < -180) {
				angle += 360;
			}
			
			//wrap loop around gap
			if (initialAngle < 0 && angle < 0) {
				initialAngle += 360;
				angle += 360;
			} else if (initialAngle > 360 && angle > 360) {
				initialAngle -= 360;
				angle -= 360;
			}
			
			//spin
			GetComponent<Rigidbody2D>().rotation = Mathf.SmoothDamp(initialAngle, angle, ref rotateVelocity, 0.075f);
		}
	}

	/// <summary>
	/// Runs after Update and physics, so the bar and icon follow the final position. They are
	/// forced upright because they are children of a rotating body.
	/// </summary>
	void LateUpdate() {
		//fix ammo bar rotation
		if (ammoBar.transform.rotation != Quaternion.Euler(0, 0, 0)) {
			ammoBar.transform.rotation = Quaternion.Euler(0, 0, 0);
		}
		ammoBar.transform.position = new Vector2(transform.position.x, transform.position.y + 5);

		if (MatchSettings.gameMode == MatchSettings.GAMEMODE_ARTIFACTS || MatchSettings.gameMode == MatchSettings.GAMEMODE_BESTOF) {
			//fix tome icon rotation
			if (tomeIcon.transform.rotation != Quaternion.Euler(0, 0, 0)) {
				tomeIcon.transform.rotation = Quaternion.Euler(0, 0, 0);
			}
			tomeIcon.transform.position = new Vector2(transform.position.x, transform.position.y + 6);

			//adjust ammoBar
			if (tomeIcon.activeInHierarchy) {
				// While the tome or figurine icon shows above the player, the ammo bar moves below
				// the player so the two do not overlap.
				ammoBar.transform.position = new Vector2(transform.position.x, transform.position.y - 4.75f);
			}

		}	
	}
	
	//take vector and convert to angle, all starting at 0 degrees being right and ending at 360, between 0 and 90 is returned the same, between 270 and 360 
	//is returned first as negative then as continuous angle between 180 and 270
	private float getAngleFromVector(Vector2 p_vector2) {
		// Atan2(x, y) measures from +Y, and 57.29578 converts radians to degrees. The result
		// increases counterclockwise with up at 360: (0,1) gives 360, (-1,0) gives 90, (0,-1)
		// gives 180 and (1,0) gives 270. A zero vector gives 360.
		if(p_vector2.x < 0) {
			return( Mathf.Atan2(p_vector2.x,p_vector2.y)*57.29578f) * -1; // angle in degrees
		} else {
			return( 360 - ( Mathf.Atan2(p_vector2.x,p_vector2.y)*57.29578f) );
		}
	}
	
	//get the value going + or - between two angles, quickest possible round direction
	private float getShortestDistanceBetweenAngles(float angle1, float angle2) {
		// Wraps only once. Example: 350 and 10 give 340, which becomes -20. 10 and 350 give -340,
		// which becomes 20. Inputs more than 540° apart stay outside the -180 to 180 range.
		float distance = angle1 - angle2;
		
		if (angle2 >= angle1) {
			if (distance < -180) {
				distance += 360;
			}
		} else if (distance > 180) {
			distance -= 360;
		}
		return distance;
	}
	
	//handle projectile impacts
	public void handleProjectile(Collider2D other) {
		bool mage;
		AudioClip gotHitSound;
		ProjectileScript projScript = other.GetComponent<ProjectileScript>();

		if (projScript.isMage == "m") {
			mage = true;
		} else {
			mage = false;
		}
		if (mage) {
			gotHitSound = SoundLibrary.i.projectileMageCol;
		} else {
			gotHitSound = SoundLibrary.i.projectileRogueCol;
		}
		
		// The player's own projectiles are ignored and not destroyed. Any other projectile is
		// consumed here whatever the outcome.
		if (projScript.playerNum != playerNum) {
			Destroy(other.gameObject);
			if (!isInvulnerable) {
				if (MatchSettings.isTeams) { //team mode
					// The teams table is indexed by 1-based player number minus one, for both the
					// shooter and the target.
					if (MatchSettings.teams[projScript.playerNum - 1] == MatchSettings.teams[playerNum - 1]) { //player is on same team
						if (MatchSettings.friendlyFire) { //they're allowed to kill and be killed by teammates
							if (mage) {
								gotHitSound = SoundLibrary.i.hitByMage [Random.Range (0, SoundLibrary.i.hitByMage.Length)];
							} else {
								gotHitSound = SoundLibrary.i.hitByRogue [Random.Range (0, SoundLibrary.i.hitByRogue.Length)];
							}
							die(projScript.playerNum, other.GetComponent<Rigidbody2D>().velocity);
						} else {
							if (mage) {
								gotHitSound = SoundLibrary.i.projectileMageCol;
							} else {
								gotHitSound = SoundLibrary.i.projectileRogueCol;
							}
							BasicEffectScript.Create(other.transform.position, "team hit");
						}
					} else { //enemy is on opposite team
						if (mage) {
							gotHitSound = SoundLibrary.i.hitByMage [Random.Range (0, SoundLibrary.i.hitByMage.Length)];
						} else {
							gotHitSound = SoundLibrary.i.hitByRogue [Random.Range (0, SoundLibrary.i.hitByRogue.Length)];
						}
						die(projScript.playerNum, other.GetComponent<Rigidbody2D>().velocity);
						GameObject enemyHit = BasicEffectScript.Create(transform.position, "enemy hit");
						enemyHit.transform.rotation = Quaternion.Euler(0, 0, getAngleFromVector(other.GetComponent<Rigidbody2D>().velocity) - 180);
					}
				} else { //free for all and battle modes
					if (MatchSettings.gameMode == MatchSettings.GAMEMODE_BESTOF && mScript.isPossessed) {
						// While the figurine is held in best-of mode, only shots between the
						// holder and another player can kill. Shots between two non-holders only
						// burst.
						if (mScript.playerWithPossession != playerNum && mScript.playerWithPossession != projScript.playerNum) {
							BasicEffectScript.Create(other.transform.position, "destroy");
						} else {
							if (mage) {
								gotHitSound = SoundLibrary.i.hitByMage [Random.Range (0, SoundLibrary.i.hitByMage.Length)];
							} else {
								gotHitSound = SoundLibrary.i.hitByRogue [Random.Range (0, SoundLibrary.i.hitByRogue.Length)];
							}
							die(projScript.playerNum, other.GetComponent<Rigidbody2D>().velocity);
							GameObject enemyHit = BasicEffectScript.Create(transform.position, "enemy hit");
							enemyHit.transform.rotation = Quaternion.Euler(0, 0, getAngleFromVector(other.GetComponent<Rigidbody2D>().velocity) - 180);
						}
					} else {
						if (mage) {
							gotHitSound = SoundLibrary.i.hitByMage[Random.Range(0, SoundLibrary.i.hitByMage.Length)];
						} else {
							gotHitSound = SoundLibrary.i.hitByRogue[Random.Range(0, SoundLibrary.i.hitByRogue.Length)];
						}
						die(projScript.playerNum, other.GetComponent<Rigidbody2D>().velocity);
						GameObject enemyHit = BasicEffectScript.Create(transform.position, "enemy hit");
						enemyHit.transform.rotation = Quaternion.Euler(0, 0, getAngleFromVector(other.GetComponent<Rigidbody2D>().velocity) - 180);
					}
				}
			} else {
				// An invulnerable player takes no death, and the plain collision sound chosen
				// above still plays after this one.
				sm.PlayClip (SoundLibrary.i.invincibilityImpact[Random.Range(0, SoundLibrary.i.invincibilityImpact.Length)], false, 1.4f * MatchSettings.SFX_VOLUME);
				BasicEffectScript.Create(other.transform.position, "destroy");
			}
			sm.PlayClip (gotHitSound, false, 1.35f * MatchSettings.SFX_VOLUME);
		}
	}
	
	private void playAnimation(string clipName) {
		animator.Play(ANIMATION_PREFIX + clipName);
	}

	/// <summary>
	/// Used for void deaths: no knockback, no score message and no figurine drop, and the clip is
	/// always the front variant.
	/// </summary>
	public void die() { //for dying to the void
		//sound
		sm.PlayClip (SoundLibrary.i.die[Random.Range(0, SoundLibrary.i.die.Length)], false, 0.6f * MatchSettings.SFX_VOLUME);

		//remove kids
		for (int i = 0; i < transform.childCount; i++) {
			// Removing the children also removes the block, ammo bar and power-up visuals attached
			// under the player.
			Destroy (transform.GetChild (i).gameObject);
		}
		
		//change drawing layer
		renderer.sortingLayerName = "Midground";
		renderer.sortingOrder = 1;
		
		//do death animation, also stop listening for any other animations to complete
		animator.AnimationCompleted = OnDeathAnimationComplete; 

		playAnimation("die f");

		//disable this script
		enabled = false;
	}
	
	private void die(int enemyNum, Vector2 collisionVelocity) { //for dying to projectiles
		//sound
		sm.PlayClip (SoundLibrary.i.die[Random.Range(0, SoundLibrary.i.die.Length)], false, 0.6f * MatchSettings.SFX_VOLUME);

		//knockback
		float collisionVectorAngle = getAngleFromVector(collisionVelocity);
		// Knockback adds force along the projectile's velocity, scaled by 15.
		GetComponent<Rigidbody2D>().AddForce(collisionVelocity * KNOCKBACK_FORCE);
		
		//remove kids
		for (int i = 0; i < transform.childCount; i++) {
			Destroy (transform.GetChild (i).gameObject);
		}
		
		//change drawing layer
		renderer.sortingLayerName = "Midground";
		renderer.sortingOrder = 1;
		
		//do death animation, also stop listening for any other animations to complete
		animator.AnimationCompleted = OnDeathAnimationComplete; 

		float rotationOffset = getShortestDistanceBetweenAngles(GetComponent<Rigidbody2D>().rotation, collisionVectorAngle);
		// Offsets beyond ±90° choose the "die b" clip and others choose "die f". Example: rotation
		// 0 and a projectile moving straight up (angle 360) give an offset of 0, so "die f" plays.
		if (rotationOffset > 90 || rotationOffset < -90) {
			playAnimation("die b");
		} else {
			playAnimation("die f");
		}
		
		//Scoring
		Camera.main.SendMessage("registerPlayerDeath", new DeathPackage(enemyNum, playerNum, isMage));
		
		//deal with figurine
		if (mScript.isPossessed && mScript.playerWithPossession == playerNum) {
			mScript.isPossessed = false;
			// The holder's streak resets to 0 and possession is released. Artifacts mode drops a
			// tome at the body, and best-of mode starts a figurine respawn delay instead.
			mScript.currentStreaks[playerNum - 1] = 0; //reset score
			if (MatchSettings.gameMode == MatchSettings.GAMEMODE_ARTIFACTS) {
				sm.PlayClip (SoundLibrary.i.dropTome, false, 1.25f * MatchSettings.SFX_VOLUME);
				TomeScript.Create(transform.position);
			} else if (MatchSettings.gameMode == MatchSettings.GAMEMODE_BESTOF) {
				sm.PlayClip (SoundLibrary.i.dropFig[Random.Range(0, SoundLibrary.i.dropFig.Length)], false, 1f * MatchSettings.SFX_VOLUME);
				FigDelayTimerScript.Create();
			}
		}

		//disable this script
		enabled = false;
	}
	
	private void OnDeathAnimationComplete(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip) {
		animator.AnimationCompleted = null;

		//spawn decaying body
		GameObject bodyDecay = BasicEffectScript.Create(transform.position, ANIMATION_PREFIX + "decay " + clip.name.Substring(clip.name.Length - 1));
		bodyDecay.transform.rotation = Quaternion.Euler(0, 0, GetComponent<Rigidbody2D>().rotation);
		
		//Destroy self
		Destroy(gameObject);
	}
	
	private void OnShootComplete (tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip) {
		animator.AnimationCompleted = null;
		isShooting = false;
	}
	
	private void activate() {
		// Turns on stick movement and shooting. Until then xleft and yleft stay at their last
		// values.
		isEnabled = true;
	}
	
	//nature area detection
	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag("Grass")) {
			// A single flag, not a count: leaving any grass trigger clears it even if the player
			// still overlaps another one.
			isInGrass = true;
		}
	}
	
	void OnTriggerExit2D(Collider2D other) {
		if (other.CompareTag("Grass")) {
			isInGrass = false;
		}
	}
	
	//gets invulnerabilityCloud to remove itself when it disappears but animation takes longer so we wait to remove the powerup
	private void OnInvulnerabilityComplete() {
		// This is the spawn timer's completion message set up in Create.
		isInvulnerable = false;
		invulnerabilityCloud.SendMessage("deactivate");
	}

	//powerups
	private void gainPowerUp(int powerUpNum) {
		sm.PlayClip (SoundLibrary.i.getPowerUp, false, 1 * MatchSettings.SFX_VOLUME);

		// Picking up a power-up that is already active only restarts its timer. Number 2 has no
		// timer; it tweens ammo to full.
		switch (powerUpNum) {
		case 0:
			if (activePowerups[0]) {
				raisinTimer.ResetTimer();
			} else {
				activePowerups[0] = true;
				raisinTimer.ResetTimer();
				raisinTimer.StartTimer();
			}
			break;
		case 1:
			if (activePowerups[1]) {
				cabbageTimer.ResetTimer();
			} else {
				activePowerups [1] = true;
				cabbageTimer.ResetTimer();
				cabbageTimer.StartTimer();
			}
			break;
		case 2:
			ammoBar.SendMessage("showBar");
			// The tween calls updateAmmoTween by name with each interpolated value, moving
			// linearly toward 1.
			iTween.ValueTo(gameObject, iTween.Hash("from", ammoAmount, "to", 1f, "speed", 0.75f, "easetype", iTween.EaseType.linear, "onupdate", "updateAmmoTween")); 
			break;
		}
	}

	//powerup shenanigens
	private void onRaisinFinish() {
		activePowerups [0] = false;
	}

	private void onCabbageFinish() {
		activePowerups[1] = false;
		isInvulnerable = false;
		invulnerabilityPowerUpShield.SetActive(false);
	}
	
	private void updateAmmoTween(float amount) {
		ammoAmount = amount;
	}

	//instantiation
	public static void Create(Vector2 pos, int num, string mage, bool enable) {
		GameObject newPlayer = (GameObject)Instantiate(prefab);
		
		newPlayer.transform.position = pos;
		// The int overload gives a random whole-degree starting angle from 0 to 359.
		newPlayer.GetComponent<Rigidbody2D>().rotation = Random.Range(0, 360);
		
		PlayerScript playerScript = newPlayer.GetComponent<PlayerScript>();
		playerScript.playerNum = num;
		playerScript.isMage = mage;
		// These values are set before the new object's Start runs, which builds the tag and clip
		// prefix from playerNum and isMage.
		playerScript.isEnabled = enable;
		
		if (enable) {
			playerScript.isInvulnerable = true;
			playerScript.invulnerabilityCloud = InvulnerabilityCloudScript.Create(newPlayer.transform);

			// An enabled spawn starts invulnerable under a cloud. The timer sends
			// OnInvulnerabilityComplete to this object when its count of 1 finishes.
			ORTimer newTimer = ORTimer.Execute(newPlayer);
			newTimer.count = INVULNERABILITY_TIME;
			newTimer.onTimerCompleteMessage = "OnInvulnerabilityComplete";
			newTimer.StartTimer();
		}
	}
}
