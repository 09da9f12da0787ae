/*
 * Drives one player's orb on the join screen while MatchSettings.players holds a device in this
 * orb's slot. It pushes the orb toward the device's direction input and wraps it across the screen
 * edges. connected records which state was last applied, so connect and disconnect each run once
 * per change of the slot. connect gives the orb its team sprite and spin, and disconnect parks it
 * greyed out at a per-slot spot. Action2 asks the grandparent object to remove this player.
 */
using UnityEngine;
using InControl;

public class PlayerOrb : MonoBehaviour {

	public int playerNum;

	InputDevice id;
	tk2dSprite sprite;
	JoesTrailRenderer trailRenderer;
	bool connected;

	// Use this for initialization
	void Start () {
		sprite = GetComponent<tk2dSprite>();
		trailRenderer = GetComponent<JoesTrailRenderer>();
	}
	
	void FixedUpdate () {

		if (MatchSettings.players[playerNum] != null) {
			if (!connected) {
				connect();
			}

			id = MatchSettings.players[playerNum];
			// The direction is normalized, so any tilt pushes with the same force of 15000, and
			// zero input adds no force.
			rigidbody2D.AddForce(id.Direction.Vector.normalized * 15000);

			Vector2 tempPos = (Vector2)transform.position;

			// A wrapped orb lands 2 units inside the opposite edge so it does not wrap straight
			// back; for example, x 55.5 becomes -53.
			if (tempPos.x > 55) {
				tempPos.x = -53;
			}
			else if (tempPos.x < -55) {
				tempPos.x = 53;
			}

			if (tempPos.y > 30) {
				tempPos.y = -28;
			}
			else if (tempPos.y < -30) {
				tempPos.y = 28;
			}

			transform.position = tempPos;

			if (id.Action2.WasPressed) {
				transform.parent.parent.SendMessage("removePlayer", playerNum);
			}
		}
		else if (connected) {
			disconnect();
		}
	}

	void disconnect() {
		connected = false;
		trailRenderer.enabled = false;
		rigidbody2D.angularVelocity = 0;
		rigidbody2D.velocity = new Vector2(0, 0);
		
		float xPos = 0;
		
		// Slots 0 to 5 rest 10 apart, from x -25 to 25; any other number leaves x at 0.
		switch (playerNum) {
		case 0:
			xPos = -25;
			break;
		case 1:
			xPos = -15;
			break;
		case 2:
			xPos = -5;
			break;
		case 3:
			xPos = 5;
			break;
		case 4:
			xPos = 15;
			break;
		case 5:
			xPos = 25;
			break;
		}
		
		transform.position = new Vector2(xPos, 0);
		sprite.SetSprite("p" + (playerNum + 1));
		sprite.color = new Color(1, 1, 1, .75f);
	}

	void connect() {
		connected = true;
		trailRenderer.enabled = true;
		string team = "m";

		// The team letter picks the sprite, so a rogue in slot 0 gets "p1 r projectile". Mages
		// spin at -750 and rogues at 750.
		if (!MatchSettings.isMageArray[playerNum]) {
			team = "r";
		}

		sprite.SetSprite("p" + (playerNum + 1) + " " + team + " projectile");
		sprite.color = new Color(1, 1, 1, 1);

		if (MatchSettings.isMageArray[playerNum]) {
			rigidbody2D.angularVelocity = -750;
		}
		else {
			rigidbody2D.angularVelocity = 750;
		}
	}
}
