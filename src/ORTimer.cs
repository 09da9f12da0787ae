using UnityEngine;

/// <summary>
/// Counts seconds of game time on its object: sends "OnTimerTick" each whole second and its
/// complete message when count is reached, then stops. Pausing (timeScale 0) freezes it.
/// </summary>
public class ORTimer : MonoBehaviour {
	public float count = 1;
	public string onTimerCompleteMessage = "OnTimerComplete";

	/// <summary>Whole seconds counted since the last reset.</summary>
	public int currentCount;
	public bool isRunning;
	private float elapsed;

	void Update() {
		if (!isRunning) {
			return;
		}
		elapsed += Time.deltaTime;
		while (isRunning && elapsed >= currentCount + 1 && currentCount + 1 <= count) {
			currentCount++;
			SendMessage("OnTimerTick");
		}
		if (isRunning && elapsed >= count) {
			isRunning = false;
			SendMessage(onTimerCompleteMessage);
		}
	}

	public void StartTimer() {
		isRunning = true;
	}

	public void StopTimer() {
		isRunning = false;
	}

	public void ResetTimer() {
		currentCount = 0;
		elapsed = 0;
	}

	/// <summary>Adds a stopped timer to the object; set its count and message, then start it.</summary>
	public static ORTimer Execute(GameObject target) {
		return target.AddComponent<ORTimer>();
	}
}
