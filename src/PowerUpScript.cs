/*
 * Implements a collectible power-up. On enable it draws a type from the enabled
 * MatchSettings.powerUps flags, plays the animation named by that number and starts an ORTimer. It
 * spawns a dissolve effect and destroys itself when the timer completes or a player touches it.
 * The touching player receives the number through gainPowerUp.
 */
using UnityEngine;
using System.Linq;

public class PowerUpScript : MonoBehaviour {
    public static Object prefab = Resources.Load("prefabs/Power Up");
    public int powerUpNum;

    private tk2dSprite sprite;
    private tk2dSpriteAnimator animator;
    private ORTimer timer;

    private void OnEnable() {
        powerUpNum = randomPowerUp();
        sprite = GetComponent<tk2dSprite>();
        animator = GetComponent<tk2dSpriteAnimator>();
        timer = GetComponent<ORTimer>();

        if(powerUpNum == 0) {
            // Type 0 is drawn at 1.3 times the normal size.
            sprite.scale = new Vector3(1.3f, 1.3f, 1f);
        }

        sprite.enabled = true;
        animator.enabled = true;
        collider2D.enabled = true;

        timer.StartTimer();
        animator.Play(powerUpNum.ToString());
    }

    private void OnTimerComplete() {
        BasicEffectScript.Create(transform.position, "power up dissolve");
        Destroy(this.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if(other.tag.StartsWith("Player")) {
            // The pickup is refused only in game mode 3, while possession is active, to the player
            // holding it; every other player, and everyone in other modes, collects it.
            if(MatchSettings.gameMode != 3 || Camera.main.GetComponent<MainScript>().playerWithPossession != other.GetComponentInParent<PlayerScript>().playerNum
                || !Camera.main.GetComponent<MainScript>().isPossessed) {
                other.SendMessageUpwards("gainPowerUp", powerUpNum);
                BasicEffectScript.Create(transform.position, "power up dissolve");

                Destroy(this.gameObject);
            }
        } 
    }

    private int randomPowerUp() {
        // If no flag is true, the loop is skipped and this first random index is returned as it
        // is.
        int powerUp = Random.Range(0, MatchSettings.powerUps.Length);
        if(!MatchSettings.powerUps.Contains(true)) {
            Debug.LogWarning("No powerups enabled, yet you still tried to create one!");
        } else {
            bool reroll;
            do {
                reroll = false;
                powerUp = Random.Range(0, MatchSettings.powerUps.Length);
                // A type other than 2 survives only when Random.Range(0, 3) returns 0, a
                // one-in-three chance, so type 2 comes up more often. The loop also repeats until
                // the drawn type's flag is enabled.
                if(powerUp != 2 && Random.Range(0, 3) != 0) {
                    reroll = true;
                }
            } while(!MatchSettings.powerUps[powerUp] || reroll);
        }

        return powerUp;
    }

    public static void Create() {
        GameObject instance = Instantiate(prefab) as GameObject;
        instance.transform.position = SpawnPointManager.GetGeneratedSpawnPoint(true);
    }
}
