/*
 * Spawns one-shot animated effects from a prefab that is loaded once into a static field, and
 * destroys each effect when its clip ends. Create places the effect and picks its drawing order:
 * grass and body-decay effects go on the Midground layer. Each body decay takes the current value
 * of the shared StaticStorage.bodySortingLayer counter and lowers it, so a newer decay draws
 * behind older ones. onEffectCompleted raises the counter back for each decay that finishes.
 */
using UnityEngine;

public class BasicEffectScript : MonoBehaviour {

	public static Object prefab = Resources.Load("prefabs/Basic Effect");

	void onEffectCompleted(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip) {
		// Gives back the sorting order that Create took for a body decay effect.
		if (clip.name.EndsWith("decay b") || clip.name.EndsWith("decay f")) {
			// Counter example: starting at 10, two decays get orders 10 and 9 and leave it at 8;
			// when both finish it is back at 10.
			StaticStorage.bodySortingLayer++;
		}
		tk2dSpriteAnimator tempAnim = GetComponent<tk2dSpriteAnimator>();
		// Unhooks the completion handler from the animator before the object is destroyed.
		tempAnim.AnimationCompleted = null;
		Destroy(gameObject);
	}

	public static GameObject Create(Vector2 pos, string effectAnimName) {
		GameObject tempEffectObj = Instantiate(BasicEffectScript.prefab) as GameObject;
		tempEffectObj.hideFlags = HideFlags.HideInHierarchy;
		tempEffectObj.transform.position = pos;

		bool bodyDecay = effectAnimName.EndsWith("decay b") || effectAnimName.EndsWith("decay f");
		
		if (effectAnimName.StartsWith("grass") || bodyDecay) {
			tempEffectObj.renderer.sortingLayerName = "Midground";
			if (bodyDecay) {
				tempEffectObj.GetComponent<tk2dSprite>().SortingOrder = StaticStorage.bodySortingLayer;
				StaticStorage.bodySortingLayer--;
			}
			else {
				tempEffectObj.GetComponent<tk2dSprite>().SortingOrder = 1;
			}
		}

		tk2dSpriteAnimator anim = tempEffectObj.GetComponent<tk2dSpriteAnimator>();
		// Create is static, so the handler is bound to the component on the new instance, which is
		// the object that handler destroys.
		anim.AnimationCompleted = tempEffectObj.GetComponent<BasicEffectScript>().onEffectCompleted;
		anim.Play(effectAnimName);
		return tempEffectObj;
	}
}
