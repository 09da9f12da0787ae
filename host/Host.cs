// The start: stands in for Unity's player. It lays out the levels and prefabs, starts level 0,
// runs frames at 50 a second, takes pad input as typed commands and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using InControl;
using UnityEngine;

public static class Host {
	/// <summary>
	/// Each Engine.Step advances 0.02 seconds, which is 50 frames a second, so "wait 1.5" runs
	/// Math.Round(1.5 / 0.02) = 75 frames.
	/// </summary>
	public const float FRAME_TIME = 0.02f;
	/// <summary>Pad 0 is the keyboard and mouse, pads 1 to 6 the game pads.</summary>
	public static readonly InputDevice[] pads = new InputDevice[7];
	/// <summary>
	/// Command words for buttons, triggers, bumpers and the d-pad; Run answers "unknown control"
	/// for any word not in this table.
	/// </summary>
	private static readonly Dictionary<string, InputControlType> controls = new Dictionary<string, InputControlType> {
		{ "A", InputControlType.Action1 }, { "B", InputControlType.Action2 }, { "Start", InputControlType.Start },
		{ "LT", InputControlType.LeftTrigger }, { "RT", InputControlType.RightTrigger },
		{ "LB", InputControlType.LeftBumper }, { "RB", InputControlType.RightBumper },
		{ "Up", InputControlType.DPadUp }, { "Down", InputControlType.DPadDown },
		{ "Left", InputControlType.DPadLeft }, { "Right", InputControlType.DPadRight }
	};

	public static void Main() {
		Launch();
		string line;
		// The loop ends at the end of input, on a "quit" line, or once Engine.quit is set; quit is
		// checked first, so no further line is read after the game quits.
		while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
			Console.Write(Run(line));
		}
		// Preferences are saved only once, after the loop has ended.
		PlayerPrefs.Save();
	}

	/// <summary>Lays out the game (once) and starts level 0 with every pad plugged in.</summary>
	public static void Launch() {
		// pads[0] is null only on the first call, so layers, prefabs and levels are added once;
		// later calls only reattach pads and reload level 0.
		if (pads[0] == null) {
			Prefabs.AddLayers();
			Prefabs.AddAll();
			Scenes.AddAll();
			for (int i = 0; i < pads.Length; i++) {
				pads[i] = new InputDevice(i == 0 ? "Keyboard/Mouse" : "Pad " + i);
			}
		}
		// Reattaches pads that an "unplug" command detached; the Contains check keeps a pad from
		// being attached twice.
		foreach (InputDevice pad in pads) {
			if (!InputManager.Devices.Contains(pad)) {
				InputManager.AttachDevice(pad);
			}
		}
		// Clears the flag so that Frames and the Main loop run again after a restart.
		Engine.quit = false;
		Engine.LoadLevel(0);
	}

	public static void Frames(int count) {
		// Stops early if a frame sets Engine.quit.
		for (int i = 0; i < count && !Engine.quit; i++) {
			Engine.Step(FRAME_TIME);
		}
	}

	/// <summary>Carries out one command and returns what it prints.</summary>
	public static string Run(string line) {
		// Empty entries are dropped, so "  3   A " gives the words "3" and "A".
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return "";
		}
		switch (words[0]) {
		case "show":
			return Show();
		case "wait":
			// Converts seconds to whole frames: "wait 0.5" runs 25.
			Frames((int)Math.Round(Number(words[1]) / FRAME_TIME));
			return "";
		case "mouse":
			Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]));
			return "";
		}
		int pad;
		// Every other command starts with a pad number from 0 to 6 and has an action word after
		// it; "7 A" and a bare "3" are both unknown.
		if (!int.TryParse(words[0], out pad) || pad < 0 || pad > 6 || words.Length < 2) {
			return "unknown command: " + line + "\n";
		}
		InputDevice device = pads[pad];
		switch (words[1]) {
		case "unplug":
			InputManager.DetachDevice(device);
			return "";
		case "left":
		case "right":
			bool left = words[1] == "left";
			// "2 left 0.5 -1" sets the left stick to X 0.5 and Y -1; the values stay until another
			// stick command changes them.
			device.GetControl(left ? InputControlType.LeftStickX : InputControlType.RightStickX).UpdateWithValue(Number(words[2]));
			device.GetControl(left ? InputControlType.LeftStickY : InputControlType.RightStickY).UpdateWithValue(Number(words[3]));
			return "";
		case "hold":
		case "release":
			if (!controls.ContainsKey(words[2])) {
				return "unknown control: " + words[2] + "\n";
			}
			// Unlike a bare press, hold and release leave the control at 1 or 0 across any number
			// of frames.
			device.GetControl(controls[words[2]]).UpdateWithValue(words[1] == "hold" ? 1 : 0);
			return "";
		}
		if (!controls.ContainsKey(words[1])) {
			return "unknown control: " + words[1] + "\n";
		}
		// A bare control name is a press: the control is at 1 for exactly one frame and is then
		// set back to 0.
		InputControl control = device.GetControl(controls[words[1]]);
		control.UpdateWithValue(1);
		Frames(1);
		control.UpdateWithValue(0);
		return "";
	}

	/// <summary>
	/// Invariant culture makes "0.5" parse the same whatever the machine's locale.
	/// </summary>
	private static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	/// <summary>The level, each visible thing (active, not fully transparent, in the camera's
	/// view), the sounds played since the last show, then the looping sounds still playing.</summary>
	public static string Show() {
		StringBuilder screen = new StringBuilder("level " + Engine.LevelName(Application.loadedLevel) + "\n");
		Camera camera = Camera.main;
		// With no main camera, the view is centred on the origin with a half-height of 30 and a
		// half-width scaled by the screen's aspect.
		Vector3 centre = camera == null ? new Vector3(0, 0) : camera.transform.position;
		float halfHeight = camera == null ? 30 : camera.orthographicSize;
		float halfWidth = camera == null ? 30 * Screen.width / Screen.height : camera.halfWidth;
		foreach (GameObject go in Engine.Objects()) {
			Vector3 at = go.transform.position;
			// Objects outside the half-extents box are skipped; a position exactly on the edge
			// still counts as visible.
			if (!go.activeInHierarchy || Math.Abs(at.x - centre.x) > halfWidth || Math.Abs(at.y - centre.y) > halfHeight) {
				continue;
			}
			tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
			tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
			string look = null;
			float alpha = 0;
			// Text takes precedence over a sprite on the same object; an alpha at or below 0.005
			// counts as invisible.
			if (text != null && text.enabled && text.color.a > 0.005f) {
				look = "text \"" + text.text + "\"";
				alpha = text.color.a;
			} else if (sprite != null && sprite.enabled && sprite.color.a > 0.005f) {
				look = "sprite \"" + sprite.CurrentSprite.name + "\"";
				alpha = sprite.color.a;
			}
			if (look != null) {
				screen.Append("  " + Path(go.transform) + " " + ((Vector2)at) + " " + look);
				// Alpha is printed only below 0.995, so an alpha of 0.5 prints " alpha 0.50".
				screen.Append(alpha < 0.995f ? string.Format(CultureInfo.InvariantCulture, " alpha {0:0.00}\n", alpha) : "\n");
			}
		}
		// Only the first AutoFade found is reported.
		AutoFade[] fades = UnityEngine.Object.FindObjectsOfType<AutoFade>();
		if (fades.Length > 0) {
			screen.Append(string.Format(CultureInfo.InvariantCulture, "  fade alpha {0:0.00}\n", fades[0].alpha));
		}
		foreach (string sound in Engine.heard) {
			screen.Append("  sound " + sound + "\n");
		}
		// Clearing here means each sound appears in exactly one show.
		Engine.heard.Clear();
		foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>()) {
			// Only looping sources are listed; one-shot sounds appear through the heard list
			// instead.
			if (source.loop && source.isPlaying) {
				screen.Append("  playing " + source.clip.name + " volume " + source.volume.ToString("0.00", CultureInfo.InvariantCulture) + "\n");
			}
		}
		return screen.ToString();
	}

	private static string Path(Transform t) {
		// Builds the path from the root down, e.g. "Player/Ammo Bar/Ammo".
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}
