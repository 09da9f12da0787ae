// Small working replacement for the iTween library (not its code): value and move tweens over
// "time" or at "speed", with easing, callbacks by name, names and stopping.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInOutQuad, easeInOutExpo }

	private Hashtable args;
	private Func<float, object> valueAt;
	private float duration;
	private float elapsed;
	private bool stopped;

	public static Hashtable Hash(params object[] pairs) {
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2) {
			table[pairs[i]] = pairs[i + 1];
		}
		return table;
	}

	/// <summary>Tweens a float or a Color, handing each value to "onupdate".</summary>
	public static void ValueTo(GameObject target, Hashtable args) {
		object from = args["from"], to = args["to"];
		if (from is Color) {
			Color a = (Color)from, b = (Color)to;
			Launch(target, args, t => Color.Lerp(a, b, t), Distance(a.a, b.a));
		} else {
			float a = Convert.ToSingle(from), b = Convert.ToSingle(to);
			Launch(target, args, t => a + (b - a) * t, Distance(a, b));
		}
	}

	/// <summary>Moves the object's world position to "position", or along "x" and "y" alone.</summary>
	public static void MoveTo(GameObject target, Hashtable args) {
		Vector3 start = target.transform.position;
		Vector3 end = args.ContainsKey("position") ? (Vector3)args["position"] : start;
		if (args.ContainsKey("x")) {
			end.x = Convert.ToSingle(args["x"]);
		}
		if (args.ContainsKey("y")) {
			end.y = Convert.ToSingle(args["y"]);
		}
		Transform moved = target.transform;
		Launch(target, args, t => {
			moved.position = start + (end - start) * t;
			return null;
		}, Vector3.Distance(start, end));
	}

	private static float Distance(float a, float b) { return Math.Abs(b - a); }

	private static void Launch(GameObject target, Hashtable args, Func<float, object> valueAt, float distance) {
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.valueAt = valueAt;
		if (args.ContainsKey("speed")) {
			tween.duration = distance / Convert.ToSingle(args["speed"]);
		} else {
			tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		}
	}

	public static void Stop(GameObject target) {
		foreach (iTween tween in target.GetComponents<iTween>()) {
			tween.End();
		}
	}

	public static void StopByName(string name) {
		foreach (iTween tween in FindObjectsOfType<iTween>()) {
			if ((string)tween.args["name"] == name) {
				tween.End();
			}
		}
	}

	private void End() {
		stopped = true;
		Destroy(this);
	}

	private static float Ease(EaseType type, float t) {
		switch (type) {
		case EaseType.easeInOutQuad:
			return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
		case EaseType.easeInOutExpo:
			if (t <= 0 || t >= 1) {
				return t;
			}
			return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : 1 - (float)Math.Pow(2, -20 * t + 10) / 2;
		default:
			return t;
		}
	}

	void Update() {
		if (stopped) {
			return;
		}
		elapsed += args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"] ? Time.unscaledDeltaTime : Time.deltaTime;
		float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
		// With no easetype this stub eases linearly; iTween's own default is easeOutExpo, which
		// this enum lacks.
		EaseType ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		Call("onupdate", valueAt(t >= 1 ? 1 : Ease(ease, t)));
		if (t >= 1) {
			End();
			Call("oncomplete", args["oncompleteparams"]);
		}
	}

	private void Call(string callback, object value) {
		if (!args.ContainsKey(callback)) {
			return;
		}
		GameObject target = args[callback + "target"] as GameObject ?? gameObject;
		if (value == null) {
			target.SendMessage((string)args[callback]);
		} else {
			target.SendMessage((string)args[callback], value);
		}
	}
}
