/*
 * Implements a player's shot. Create places it at the x,y of the given vector, rotates it by z and
 * launches it along z + 90 degrees; a supercharged shot gets double speed and a trail. Start then
 * sets the owner's layer and sprite. Each frame the shot is destroyed once far outside the screen
 * bounds. Its ORTimer runs only while it moves slowly, so a shot that has nearly stopped expires.
 * deflect gives the shot to another player; hitting another shot or a "Collision" object destroys
 * it with a sound and an effect.
 */
using UnityEngine;
using System;

public class ProjectileScript : MonoBehaviour {
    private const float PROJECTILE_VELOCITY = 60;
    private const float BORDER_OFFSET_BEFORE_DESTROY = 75;
    private ORTimer timer;
    private SoundManager sm;

    public int playerNum;
    /// <summary>
    /// Holds "m" or "r"; this picks the sprite, the spin direction and the sounds.
    /// </summary>
    public string isMage;
    public static UnityEngine.Object prefab = Resources.Load("prefabs/Projectile");

    private tk2dSprite sprite;

    private void Start() {
        // The layer name is built from the owner, so player 2 gives "Projectile2".
        gameObject.layer = LayerMask.NameToLayer("Projectile" + playerNum);
        timer = GetComponent<ORTimer>();
        sprite = GetComponent<tk2dSprite>();
        sprite.SetSprite("p" + playerNum + " " + isMage + " projectile");

        if(isMage == "m") {
            rigidbody2D.angularVelocity = -1000;
        } else {
            rigidbody2D.angularVelocity = 1000;
        }

        sm = SoundManager.GetSingleton();
    }

    private void Update() {
        if(transform.position.x > Screen.width + BORDER_OFFSET_BEFORE_DESTROY || transform.position.x < -1 * BORDER_OFFSET_BEFORE_DESTROY
                || transform.position.y > Screen.height + BORDER_OFFSET_BEFORE_DESTROY || transform.position.y < -1 * BORDER_OFFSET_BEFORE_DESTROY) {
            Destroy(this.gameObject);
        }

        // 800 is squared speed, about 28.3 units per second, while launch speed is 60. Dropping
        // below it starts the timer once; speeding up again stops it, and the next slowdown
        // restarts it from zero.
        if(rigidbody2D.velocity.sqrMagnitude < 800f) {
            if(!timer.isRunning) {
                beginTimer();
            }
        } else {
            if(timer.isRunning) {
                timer.StopTimer();
            }
        }

    }

    public void deflect(int newPlayerNum) {
        sm.PlayClip(isMage == "m" ? SoundLibrary.i.deflectMage : SoundLibrary.i.deflectRogue, false, 1.5f * MatchSettings.SFX_VOLUME);
        // Reverses the shot and doubles its speed, so (0, 60) becomes (0, -120).
        rigidbody2D.velocity *= -2;
        rigidbody2D.rotation *= -1;
        playerNum = newPlayerNum;
        // Layer and sprite are rebuilt so the shot now belongs to the deflecting player.
        gameObject.layer = LayerMask.NameToLayer("Projectile" + playerNum);
        sprite.SetSprite("p" + playerNum + " " + isMage + " projectile");
    }

    private void OnCollisionEnter2D(Collision2D coll) {
        string tag = coll.transform.tag;
        if(tag == "Projectile") {
            // The other shot hears of the same crash; the first to hear it disables the other.
            if(!enabled) {
                return;
            }
            // Two "m" shots or two "r" shots get their own sound; any other pair plays the
            // mage-rogue sound.
            string otherMage = coll.transform.GetComponent<ProjectileScript>().isMage;

            //PROJECTILE ON PROJECTILE CRASHES

            sm.PlayClip(
                (isMage == "m" && otherMage == "m") ? SoundLibrary.i.projectileMageMage :
                (isMage == "r" && otherMage == "r") ? SoundLibrary.i.projectileRogueRogue : SoundLibrary.i.projectileMageRogue,
            false, 1f * MatchSettings.SFX_VOLUME);

            BasicEffectScript.Create(transform.position, "explosion");

            // Both shots are destroyed here, so the sound and the explosion come once a crash.
            coll.transform.GetComponent<ProjectileScript>().enabled = false;
            Destroy(coll.gameObject);
            Destroy(this.gameObject);
        } else if(tag == "Collision") {
            sm.PlayClip(isMage == "m" ? SoundLibrary.i.projectileMageCol : SoundLibrary.i.projectileRogueCol, false, 1f * MatchSettings.SFX_VOLUME);

            BasicEffectScript.Create(transform.position, "destroy");
            Destroy(this.gameObject);
        }
    }

    private void beginTimer() {
        timer.ResetTimer();
        timer.StartTimer();
    }

    private void OnTimerComplete() {
        Destroy(this.gameObject);
    }

    public static void Create(int num, string mage, Vector3 xyDirection, bool superCharged = false) {
        GameObject instance = Instantiate(prefab) as GameObject;

        instance.transform.position = (Vector2)(xyDirection);
        instance.rigidbody2D.rotation = xyDirection.z;

        // Adding 90 degrees makes z = 0 point up: cos 90° is 0 and sin 90° is 1, giving (0, 60).
        Vector2 InitVel = new Vector2(Mathf.Cos(Mathf.Deg2Rad * (xyDirection.z + 90)), Mathf.Sin(Mathf.Deg2Rad * (xyDirection.z + 90))) * PROJECTILE_VELOCITY;
        JoesTrailRenderer trailRenderer = instance.GetComponent<JoesTrailRenderer>();
        if(superCharged) {
            InitVel *= 2;
            trailRenderer.enabled = true;
        } else {
            // Normal shots lose the trail component entirely.
            Destroy(trailRenderer);
        }
        instance.rigidbody2D.velocity = InitVel;

        // Start runs only after Create returns, so the owner and type set here are already in
        // place when Start builds the layer and sprite name.
        ProjectileScript projectileScript = instance.GetComponent<ProjectileScript>();
        projectileScript.playerNum = num;
        projectileScript.isMage = mage;
    }
}
