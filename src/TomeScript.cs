/*
 * Implements the collectible tome or fig. Start makes its collider a trigger. In game mode 1 it
 * plays the tome clip and destroys the roots object. In mode 3 it plays the fig and roots grow
 * clips, then switches both to their idle clips once growth ends. In any other mode the animations
 * are not started. Create spawns one at a random spawn point or at a given position.
 */
using UnityEngine;

public class TomeScript : MonoBehaviour {
    public static Object prefab = Resources.Load("prefabs/Tome");
    private tk2dSprite sprite;
    private tk2dSpriteAnimator animator;
    public GameObject roots;
    private tk2dSpriteAnimator rootsAnimator;

    private void Start() {
        collider2D.isTrigger = true;

        sprite = GetComponent<tk2dSprite>();
        animator = GetComponent<tk2dSpriteAnimator>();
        rootsAnimator = roots.GetComponent<tk2dSpriteAnimator>();

        if (MatchSettings.gameMode == 1) {
            sprite.scale = new Vector2(1f, 1f);
            animator.Play("tome");
            GameObject.Destroy(roots);
        } else if (MatchSettings.gameMode == 3) {
            sprite.scale = new Vector2(1f, 1f);
            // The handler is attached before Play, so the completion of the grow clip is caught.
            animator.AnimationCompleted = OnGrowAnimComplete;
            animator.Play("fig grow");
            rootsAnimator.Play("roots grow");
        }
    }

    private void OnGrowAnimComplete(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip) {
        animator.Play("fig");
        rootsAnimator.Play("roots");
        // The handler is removed so that completions of the idle clip don't restart it.
        animator.AnimationCompleted = null;
    }

    public static void Create() {
        GameObject instance = Instantiate(prefab) as GameObject;
        instance.transform.position = SpawnPointManager.GetRandomSpawnpoint(true);
    }

    public static void Create(Vector2 position) {
        GameObject instance = Instantiate(prefab) as GameObject;
        instance.transform.position = position;
    }
}
