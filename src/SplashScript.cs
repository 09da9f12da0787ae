using UnityEngine;

public class SplashScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Loads whichever scene follows this one in the build order.
        Application.LoadLevel(Application.loadedLevel + 1);
	}
}
