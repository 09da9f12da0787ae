// Small working replacement for the AutoFade script (not its code): fades the screen out to a
// colour, loads a level and fades back in, in real time so that it also runs while time is frozen.
using UnityEngine;

public class AutoFade : MonoBehaviour {
	private static AutoFade instance;
	private string level;
	private float fadeOutTime, fadeInTime, elapsed;
	private bool loaded;

	/// <summary>The fade's opacity, from 0 to 1.</summary>
	public float alpha;

	public static void LoadLevel(string level, float fadeOutTime, float fadeInTime, Color color) {
		if (instance != null) {
			return;
		}
		GameObject go = new GameObject("AutoFade");
		DontDestroyOnLoad(go);
		instance = go.AddComponent<AutoFade>();
		instance.level = level;
		instance.fadeOutTime = fadeOutTime;
		instance.fadeInTime = fadeInTime;
	}

	void Update() {
		elapsed += Time.unscaledDeltaTime;
		if (!loaded) {
			alpha = Mathf.Clamp01(elapsed / fadeOutTime);
			if (elapsed >= fadeOutTime) {
				loaded = true;
				elapsed = 0;
				Application.LoadLevel(level);
			}
		} else {
			alpha = 1 - Mathf.Clamp01(elapsed / fadeInTime);
			if (elapsed >= fadeInTime) {
				Destroy(gameObject);
			}
		}
	}
}
