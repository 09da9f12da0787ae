// Stand-in for the Unity engine (not Unity's code): time, application, resources, player
// preferences, screen, camera, input, debug output, audio and renderers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float time { get; internal set; }
		public static float timeScale = 1;
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void LoadLevel(string name) { Engine.pendingLevel = Engine.LevelIndex(name); }

		public static void Quit() {
			PlayerPrefs.Save();
			Engine.quit = true;
		}
	}

	public static class Resources {
		public static Object Load(string path) {
			Object found;
			Engine.resources.TryGetValue(path, out found);
			return found;
		}
	}

	/// <summary>Preferences kept in a text file, by default under the user's config folder;
	/// PLAYERPREFS_FILE points it elsewhere.</summary>
	public static class PlayerPrefs {
		private static Dictionary<string, string> values;

		public static string path {
			get {
				string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				if (string.IsNullOrEmpty(file)) {
					file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "prefs");
				}
				return file;
			}
		}

		private static Dictionary<string, string> Values() {
			if (values == null) {
				values = new Dictionary<string, string>();
				if (File.Exists(path)) {
					foreach (string line in File.ReadAllLines(path)) {
						int tab = line.IndexOf('\t');
						if (tab > 0) {
							values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
					}
				}
			}
			return values;
		}

		/// <summary>Forgets what was read, so the next call reads the file again (a new launch).</summary>
		public static void Reload() { values = null; }

		public static bool HasKey(string key) { return Values().ContainsKey(key); }

		public static int GetInt(string key, int defaultValue = 0) {
			string value;
			return Values().TryGetValue(key, out value) ? (int)float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0) {
			string value;
			return Values().TryGetValue(key, out value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt(string key, int value) { Values()[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values()[key] = value.ToString("R", CultureInfo.InvariantCulture); }

		public static void Save() {
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values()) {
				lines.Add(pair.Key + "\t" + pair.Value);
			}
			File.WriteAllLines(path, lines);
		}
	}

	public static class Screen {
		/// <summary>
		/// Starts at a fixed 1280 by 720, where Unity reports the real window size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;

		/// <summary>
		/// Takes effect at once and ignores fullscreen and refreshRate; Unity applies all three,
		/// and only once the current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen, int refreshRate) {
			Screen.width = width;
			Screen.height = height;
		}
	}

	/// <summary>An orthographic camera: orthographicSize is half the height of its view in world units.</summary>
	public class Camera : Behaviour {
		public float orthographicSize = 30;

		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 point) {
			Vector3 at = transform.position;
			return new Vector3(at.x + (point.x / Screen.width * 2 - 1) * halfWidth,
			                   at.y + (point.y / Screen.height * 2 - 1) * orthographicSize, at.z + point.z);
		}
	}

	public static class Input {
		/// <summary>In screen pixels; the host moves it.</summary>
		public static Vector3 mousePosition;
	}

	public static class Debug {
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
	}

	public static class LayerMask {
		internal static readonly List<string> names = new List<string> { "Default" };

		public static int NameToLayer(string layerName) { return names.IndexOf(layerName); }
	}

	public class AudioClip : Object {
		public float length;

		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	/// <summary>Plays for its clip's length in real time, or until stopped when looping.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		private bool playing;
		private float startedAt;

		public bool isPlaying {
			get { return playing && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length); }
		}

		public void Play() {
			playing = true;
			startedAt = Time.realtimeSinceStartup;
			Engine.played.Add(this);
		}

		public void Stop() { playing = false; }
	}

	public class Renderer : Behaviour {
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class MeshRenderer : Renderer { }
}
