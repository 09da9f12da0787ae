// Stands in for Unity's editor content: the prefabs that the scripts load by path, each with the
// parts and fields its scripts read, and the sound library. Art and sound are blank placeholders.
using System.Reflection;
using UnityEngine;

public static class Prefabs {
	/// <summary>
	/// The parent is set before localPosition, so x and y are relative to the parent: Make("Ammo
	/// Bar", player, 0, 5) sits 5 units above the player.
	/// </summary>
	public static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	/// <summary>
	/// With clear set, the colour's alpha is 0, so Show skips the sprite for as long as that alpha
	/// stays at 0.
	/// </summary>
	public static tk2dSprite Sprite(GameObject go, string spriteName, bool clear = false) {
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		sprite.SetSprite(spriteName);
		if (clear) {
			sprite.color = Color.clear;
		}
		return sprite;
	}

	/// <summary>
	/// clear works as it does for Sprite: alpha 0 keeps the text out of Show.
	/// </summary>
	public static tk2dTextMesh Text(GameObject go, string text, bool clear = false) {
		tk2dTextMesh mesh = go.AddComponent<tk2dTextMesh>();
		mesh.text = text;
		if (clear) {
			mesh.color = Color.clear;
		}
		return mesh;
	}

	public static CircleCollider2D Circle(GameObject go, float radius, bool trigger) {
		CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
		circle.radius = radius;
		circle.isTrigger = trigger;
		return circle;
	}

	/// <summary>
	/// A blank sprite is added only when the object has none, so an existing sprite is kept; the
	/// Tome calls Sprite with "tome" before Animated.
	/// </summary>
	public static tk2dSpriteAnimator Animated(GameObject go) {
		if (go.GetComponent<tk2dBaseSprite>() == null) {
			Sprite(go, "");
		}
		return go.AddComponent<tk2dSpriteAnimator>();
	}

	/// <summary>
	/// Sets the count and the message sent on completion but does not start the timer.
	/// </summary>
	public static ORTimer Timer(GameObject go, float count, string message = "OnTimerComplete") {
		ORTimer timer = go.AddComponent<ORTimer>();
		timer.count = count;
		timer.onTimerCompleteMessage = message;
		return timer;
	}

	/// <summary>The layers the scripts name, and the pairs that Unity's layer matrix keeps apart: a
	/// player's own shots pass his shield and each other.</summary>
	public static void AddLayers() {
		// All twelve layers are added before the second loop looks them up by name.
		for (int i = 1; i <= 6; i++) {
			Engine.AddLayer("Projectile" + i);
			Engine.AddLayer("Block" + i);
		}
		for (int i = 1; i <= 6; i++) {
			int shots = LayerMask.NameToLayer("Projectile" + i);
			Physics2D.IgnoreLayerCollision(shots, LayerMask.NameToLayer("Block" + i));
			// Projectile layer i ignores Block layer i and itself, e.g. Projectile3 against Block3
			// and Projectile3.
			Physics2D.IgnoreLayerCollision(shots, shots);
		}
	}

	/// <summary>Fills every clip of the scene's SoundLibrary with a named blank clip.</summary>
	public static void FillSoundLibrary(SoundLibrary library) {
		// Goes through the public instance fields by reflection. Fields ending in "Music", and the
		// field named ambience, get 120-second clips; all others get 1-second clips. Fields of any
		// other type are left untouched.
		foreach (FieldInfo field in typeof(SoundLibrary).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			bool music = field.Name.EndsWith("Music") || field.Name == "ambience";
			float length = music ? 120 : 1;
			if (field.FieldType == typeof(AudioClip)) {
				field.SetValue(library, new AudioClip(field.Name, length));
			} else if (field.FieldType == typeof(AudioClip[])) {
				// Arrays get 3 clips for ambience, which MainScript indexes by map number, and 6
				// clips for every other array, named by field plus index, e.g. spawnFig0 to
				// spawnFig5.
				AudioClip[] clips = new AudioClip[field.Name == "ambience" ? 3 : 6];
				for (int i = 0; i < clips.Length; i++) {
					clips[i] = new AudioClip(field.Name + i, length);
				}
				field.SetValue(library, clips);
			}
		}
	}

	public static void AddAll() {
		// Each AddPrefab pairs a load path with a builder that fills in the new object.
		Engine.AddPrefab("prefabs/InControl", go => go.AddComponent<InControl.InControlManager>());
		Engine.AddPrefab("prefabs/Sound Manager", go => go.tag = "SoundManager");
		Engine.AddPrefab("prefabs/menu/Controls Menu", go => {
			// y 55 is the same spot the MainMenu scene gives its Settings Menu.
			go.transform.position = new Vector3(0, 55);
			go.AddComponent<ControlsMenuScript>();
			Sprite(Make("Dim", go), "dim", true);
			Sprite(Make("Controls", go), "controls");
		});
		Engine.AddPrefab("prefabs/Player", AddPlayer);
		Engine.AddPrefab("prefabs/Projectile", go => {
			go.tag = "Projectile";
			go.AddComponent<ProjectileScript>();
			go.AddComponent<Rigidbody2D>().drag = 0.5f;
			Circle(go, 1, false);
			Sprite(go, "projectile");
			// The 0.5-second timer uses the default OnTimerComplete message.
			Timer(go, 0.5f);
			go.AddComponent<JoesTrailRenderer>().enabled = false;
		});
		Engine.AddPrefab("prefabs/Basic Effect", go => {
			go.AddComponent<BasicEffectScript>();
			Animated(go);
		});
		Engine.AddPrefab("prefabs/Spawn Cloud", go => {
			go.tag = "Spawn Cloud";
			go.AddComponent<SpawnCloudScript>();
			Animated(go);
			Circle(go, 3, true);
		});
		Engine.AddPrefab("prefabs/Tome", go => {
			go.tag = "Tome";
			GameObject roots = Make("Roots", go);
			Animated(roots);
			go.AddComponent<TomeScript>().roots = roots;
			Sprite(go, "tome");
			Animated(go);
			Circle(go, 1.5f, true);
		});
		Engine.AddPrefab("prefabs/Power Up", go => {
			go.tag = "Power Up";
			PowerUpScript powerUp = go.AddComponent<PowerUpScript>();
			// The script, sprite, animator and collider all start disabled; only the 10-second
			// timer and the cloud child are not disabled here.
			powerUp.enabled = false;
			Sprite(go, "power up").enabled = false;
			Animated(go).enabled = false;
			Circle(go, 1.5f, true).enabled = false;
			Timer(go, 10);
			GameObject cloud = Make("Power Up Cloud", go);
			// The cloud child holds a link back to its parent's PowerUpScript.
			cloud.AddComponent<PowerUpCloudScript>().parentScript = powerUp;
			Animated(cloud);
		});
		Engine.AddPrefab("prefabs/Invulnerability Cloud", go => {
			go.AddComponent<InvulnerabilityCloudScript>();
			Animated(go);
		});
		Engine.AddPrefab("prefabs/Skull", go => Sprite(go, "skull"));
		Engine.AddPrefab("prefabs/ui/Score", go => {
			go.AddComponent<ScoreScript>();
			Text(go, "0", true);
		});
		Engine.AddPrefab("prefabs/ui/Tome Score", go => {
			go.AddComponent<TomeScoreScript>();
			go.AddComponent<tk2dClippedSprite>().color = Color.clear;
		});
		// The two team bars mirror each other at x -20.5 and 20.5.
		Engine.AddPrefab("prefabs/ui/Mages Bar", go => AddTeamBar(go, "Mages Bar", -20.5f));
		Engine.AddPrefab("prefabs/ui/Rogues Bar", go => AddTeamBar(go, "Rogues Bar", 20.5f));
		Engine.AddPrefab("prefabs/ui/Player Bar", go => {
			go.tag = "Player Bar";
			go.transform.position = new Vector3(0, -23.5f);
			go.AddComponent<PlayerBarScript>();
			Sprite(go, "player bar", true);
			Circle(go, 4, true);
		});
		Engine.AddPrefab("prefabs/ui/Time Slip", go => {
			go.transform.position = new Vector3(0, 25);
			TimeUIScript clock = go.AddComponent<TimeUIScript>();
			// The fade script starts disabled. The plain ORTimer added below gets its count and
			// start from MainScript's onCountdownComplete, which finds it through TimeUIScript.
			clock.uiFadeScript = go.AddComponent<UIFadeScript>();
			clock.uiFadeScript.enabled = false;
			Sprite(go, "time slip", true);
			Circle(go, 4, true);
			go.AddComponent<ORTimer>();
			Text(Make("Time", go), "", true);
		});
	}

	private static void AddTeamBar(GameObject go, string tag, float x) {
		go.tag = tag;
		go.transform.position = new Vector3(x, 23);
		go.AddComponent<ActivateFadeScript>();
		// The tag also names the sprite, in lower case: "mages bar" or "rogues bar".
		Sprite(go, tag.ToLower(), true);
		Circle(go, 4, true);
	}

	private static void AddPlayer(GameObject go) {
		PlayerScript player = go.AddComponent<PlayerScript>();
		go.AddComponent<Rigidbody2D>();
		Circle(go, 0.6f, false);
		Animated(go);
		go.AddComponent<JoesTrailRenderer>().enabled = false;
		// The two 5-second timers sit on the same object, apart only in their messages; each is
		// kept in its own field.
		player.raisinTimer = Timer(go, 5, "onRaisinFinish");
		player.cabbageTimer = Timer(go, 5, "onCabbageFinish");

		// The ammo bar sits 5 above the player and starts clear, and its Ammo child is a clipped
		// sprite that is also clear.
		player.ammoBar = Make("Ammo Bar", go, 0, 5);
		player.ammoBar.AddComponent<AmmoBarScript>();
		Sprite(player.ammoBar, "ammo bar", true);
		Timer(player.ammoBar, 1);
		tk2dClippedSprite ammo = Make("Ammo", player.ammoBar).AddComponent<tk2dClippedSprite>();
		ammo.SetSprite("ammo");
		ammo.color = Color.clear;

		// The tome icon sits 6 above the player and starts inactive.
		player.tomeIcon = Make("Tome Icon", go, 0, 6);
		Animated(player.tomeIcon);
		player.tomeIcon.SetActive(false);

		// The block is centred on the player, with a 0.3-second timer and a solid circle of radius
		// 2.5; AddLayers stops the player's own shots from hitting it only if it is put on his
		// Block layer.
		player.block = Make("Block", go);
		player.block.AddComponent<BlockScript>();
		Timer(player.block, 0.3f);
		Sprite(player.block, "block", true);
		Animated(player.block);
		Circle(player.block, 2.5f, false);

		player.invulnerabilityPowerUpShield = Make("Shield", go);
		Sprite(player.invulnerabilityPowerUpShield, "shield");
		player.invulnerabilityPowerUpShield.SetActive(false);

		// Around the player's solid 0.6 body there are two larger triggers: a hit box of radius
		// 1.2 and a pick-up box of radius 1.5.
		GameObject hitBox = Make("Hit Box", go);
		hitBox.AddComponent<ProjectileTriggerScript>();
		Circle(hitBox, 1.2f, true);
		GameObject pickUpBox = Make("Pick Up Box", go);
		pickUpBox.AddComponent<PlayerColliderScript>();
		Circle(pickUpBox, 1.5f, true);
	}
}
