/*
 * Spawns a copy of the skull prefab at a given 2D position.
 */
using UnityEngine;

public class SkullScript : MonoBehaviour {
	public static Object prefab = Resources.Load("prefabs/Skull");
	static public void Create(float x, float y) {
		GameObject tmp = Instantiate(prefab) as GameObject;
		// The Vector2 converts implicitly, so z becomes zero.
		tmp.transform.position = new Vector2(x, y);
	}
}
