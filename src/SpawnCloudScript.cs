/*
 * Plays a spawn effect. Create stores who will spawn. Start plays a clip named by the team ("m" or
 * "r") or by the player number. An animation event in that clip creates the player through
 * PlayerScript.Create, and the end of the clip destroys the cloud.
 */
using UnityEngine;

public class SpawnCloudScript : MonoBehaviour {
    public static Object prefab = Resources.Load("prefabs/Spawn Cloud");
    public string isMage;
    public int playerNum;
    public bool isEnabled;
    private tk2dSpriteAnimator animator;
	
    private void Start() {
        animator = GetComponent<tk2dSpriteAnimator>();
        animator.AnimationEventTriggered = onAnimationPeak;
        animator.AnimationCompleted = onFadeComplete;

        if(MatchSettings.isTeams) {
            animator.Play(isMage);
        } else {
            animator.Play(playerNum.ToString());
        }
    }

    /// <summary>
    /// Runs on every event the clip fires, creating one player each time.
    /// </summary>
    private void onAnimationPeak(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip, int id) {
        PlayerScript.Create(transform.position, playerNum, isMage, isEnabled);
    }

    private void onFadeComplete(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip) {
        // The completion handler is cleared before the object is destroyed.
        animator.AnimationCompleted = null;
        Destroy(this.gameObject);
    }

    public static void Create(Vector2 pos, string mage, int num, bool enable) {
        GameObject instance = Instantiate(prefab) as GameObject;
        instance.transform.position = pos;
        SpawnCloudScript spawnCloudScript = instance.GetComponent<SpawnCloudScript>();
        spawnCloudScript.playerNum = num;
        spawnCloudScript.isMage = mage;
        spawnCloudScript.isEnabled = enable;
    }
}
