// Stand-in for the Unity engine (not Unity's code): the world of live objects, the object
// lifecycle in Unity's order, messages by name, levels, prefabs and the frame step that the host
// drives.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<GameObject> built = new List<GameObject>();
		internal static int building;
		private static readonly List<string> levelNames = new List<string>();
		private static readonly List<Action> levelBuilders = new List<Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static int pendingLevel = -1;
		private static float fixedTime;
		private static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;

		/// <summary>Runs first in every frame; the input library reads its devices here.</summary>
		public static event Action InputPhase;

		internal static readonly List<AudioSource> played = new List<AudioSource>();

		/// <summary>Each clip played, with its volume at the end of its frame, since the host last
		/// cleared the list.</summary>
		public static readonly List<string> heard = new List<string>();

		public static void AddLevel(string name, Action build) {
			levelNames.Add(name);
			levelBuilders.Add(build);
		}

		public static int LevelIndex(string name) { return levelNames.IndexOf(name); }
		public static string LevelName(int index) { return levelNames[index]; }

		/// <summary>Builds a prefab for Resources.Load: it is kept outside the world and never wakes.
		/// It is loadable while it is built, for scripts that load their prefab when first used.</summary>
		public static void AddPrefab(string path, Action<GameObject> build) {
			built.Clear();
			building++;
			GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			resources[path] = prefab;
			build(prefab);
			building--;
			foreach (GameObject go in built) {
				objects.Remove(go);
			}
			built.Clear();
		}

		public static void AddLayer(string name) { LayerMask.names.Add(name); }

		/// <summary>Every live object in the world, children included.</summary>
		public static GameObject[] Objects() { return objects.ToArray(); }

		internal static void Register(GameObject go) {
			objects.Add(go);
			if (building > 0) {
				built.Add(go);
			}
		}

		/// <summary>Loads a level at once, as the end of a frame does after Application.LoadLevel.</summary>
		public static void LoadLevel(int index) {
			pendingLevel = -1;
			List<GameObject> leaving = objects.FindAll(go => !go.transform.root.gameObject.keep);
			foreach (GameObject go in leaving) {
				if (go.activeInHierarchy) {
					DisableAll(go);
				}
			}
			foreach (GameObject go in leaving) {
				go.destroyed = true;
				foreach (Component c in go.components) {
					c.destroyed = true;
				}
				objects.Remove(go);
				if (go.transform.parent != null) {
					go.transform.parent.children.Remove(go.transform);
				}
			}
			Application.loadedLevel = index;
			built.Clear();
			building++;
			levelBuilders[index]();
			building--;
			List<GameObject> made = new List<GameObject>(built);
			built.Clear();
			Wake(made);
			foreach (GameObject go in objects.ToArray()) {
				Send(go, "OnLevelWasLoaded", index, true);
			}
		}

		/// <summary>One frame: input, Start, FixedUpdate and physics, Update, LateUpdate, destroys,
		/// then a level load that was asked for.</summary>
		public static void Step(float frameTime) {
			Time.unscaledDeltaTime = frameTime;
			Time.realtimeSinceStartup += frameTime;
			float delta = frameTime * Time.timeScale;
			Time.deltaTime = delta;
			Time.time += delta;
			if (InputPhase != null) {
				InputPhase();
			}
			StartPending();
			fixedTime += delta;
			while (fixedTime >= Time.fixedDeltaTime - 0.00001f) {
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
				Time.deltaTime = delta;
			}
			StartPending();
			CallAll("Update");
			CallAll("LateUpdate");
			foreach (AudioSource source in played) {
				heard.Add(source.clip.name + " volume " + source.volume.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
			}
			played.Clear();
			DestroyDoomed();
			if (pendingLevel >= 0) {
				LoadLevel(pendingLevel);
			}
		}

		private static List<Behaviour> Running() {
			List<Behaviour> running = new List<Behaviour>();
			foreach (GameObject go in objects.ToArray()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				foreach (Component c in go.components) {
					Behaviour b = c as Behaviour;
					if (b != null && b.enabled && b.awoken && !b.destroyed) {
						running.Add(b);
					}
				}
			}
			return running;
		}

		private static void StartPending() {
			for (int pass = 0; pass < 10; pass++) {
				bool any = false;
				foreach (Behaviour b in Running()) {
					if (!b.started && !Doomed(b)) {
						b.started = true;
						any = true;
						Invoke(b, "Start", null, false);
					}
				}
				if (!any) {
					return;
				}
			}
		}

		/// <summary>True once Destroy was called on the behaviour or on its object or a parent; such a
		/// behaviour is not started.</summary>
		private static bool Doomed(Behaviour b) {
			if (doomed.Contains(b)) {
				return true;
			}
			for (Transform t = b.transform; t != null; t = t.parent) {
				if (doomed.Contains(t.gameObject)) {
					return true;
				}
			}
			return false;
		}

		private static void CallAll(string method) {
			foreach (Behaviour b in Running()) {
				if (b.started && b.enabled && b.gameObject.activeInHierarchy && Find(b.GetType(), method).Length > 0) {
					Invoke(b, method, null, false);
				}
			}
		}

		private static void DestroyDoomed() {
			while (doomed.Count > 0) {
				Object[] now = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in now) {
					if (o.destroyed) {
						continue;
					}
					Component c = o as Component;
					if (c != null) {
						Behaviour b = c as Behaviour;
						if (b != null && b.enabled && b.awoken && c.gameObject.activeInHierarchy) {
							Invoke(b, "OnDisable", null, false);
						}
						c.destroyed = true;
						c.gameObject.components.Remove(c);
						continue;
					}
					GameObject go = (GameObject)o;
					List<Transform> all = new List<Transform>(go.transform.Descendants());
					if (go.activeInHierarchy) {
						foreach (Transform t in all) {
							DisableAll(t.gameObject);
						}
					}
					foreach (Transform t in all) {
						t.gameObject.destroyed = true;
						foreach (Component part in t.gameObject.components) {
							part.destroyed = true;
						}
						objects.Remove(t.gameObject);
					}
					if (go.transform.parent != null) {
						go.transform.parent.children.Remove(go.transform);
					}
				}
			}
		}

		/// <summary>Awake (once) and OnEnable for the enabled behaviours of active objects.</summary>
		internal static void Wake(List<GameObject> list) {
			foreach (GameObject go in list) {
				if (!go.activeInHierarchy) {
					continue;
				}
				foreach (Component c in go.components.ToArray()) {
					Wake(c);
				}
			}
		}

		internal static void Wake(Component c) {
			Behaviour b = c as Behaviour;
			if (b == null || b.destroyed) {
				return;
			}
			if (!b.awoken) {
				b.awoken = true;
				Invoke(b, "Awake", null, false);
			}
			if (b.enabled && b.gameObject.activeInHierarchy) {
				Invoke(b, "OnEnable", null, false);
			}
		}

		internal static void DisableAll(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				Behaviour b = c as Behaviour;
				if (b != null && b.enabled && b.awoken) {
					Invoke(b, "OnDisable", null, false);
				}
			}
		}

		internal static void Send(GameObject go, string method, object value, bool hasValue) {
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour) {
					Invoke(c, method, value, hasValue);
				}
			}
		}

		private static MethodInfo[] Find(Type type, string method) {
			string key = type.FullName + ":" + method;
			MethodInfo[] found;
			if (!methods.TryGetValue(key, out found)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Component); t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == method && m.GetParameters().Length <= 1) {
							list.Add(m);
						}
					}
				}
				found = list.ToArray();
				methods[key] = found;
			}
			return found;
		}

		/// <summary>Calls a method by name as Unity's messages do: private or public, with the value
		/// when it takes one; an exception is reported and the frame goes on.</summary>
		internal static void Invoke(Component target, string method, object value, bool hasValue) {
			foreach (MethodInfo m in Find(target.GetType(), method)) {
				ParameterInfo[] parameters = m.GetParameters();
				object[] args;
				if (parameters.Length == 0) {
					args = null;
				} else if (hasValue && (value == null || parameters[0].ParameterType.IsInstanceOfType(value))) {
					args = new object[] { value };
				} else if (!hasValue) {
					args = new object[] { parameters[0].ParameterType.IsValueType ? Activator.CreateInstance(parameters[0].ParameterType) : null };
				} else {
					continue;
				}
				try {
					m.Invoke(target, args);
				} catch (TargetInvocationException e) {
					Console.Error.WriteLine("Exception in " + target.GetType().Name + "." + method + ": " + e.InnerException);
				}
				return;
			}
		}

		internal static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> made) {
			GameObject copy = new GameObject(source.name);
			made.Add(copy);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.active = source.active;
			copy.hideFlags = source.hideFlags;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			if (parent != null) {
				copy.transform.parent = parent;
				copy.transform.localPosition = source.transform.localPosition;
			}
			copy.transform.rotation = source.transform.rotation;
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
					cc.gameObject = copy;
					copy.components.Add(cc);
					map[c] = cc;
				}
			}
			foreach (Transform child in source.transform.children) {
				Clone(child.gameObject, copy.transform, map, made);
			}
			return copy;
		}

		/// <summary>Copies the public and [SerializeField] fields, as Unity's serializer does, with
		/// references into the copied hierarchy pointed at their copies.</summary>
		internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!f.IsPublic && f.GetCustomAttribute(typeof(SerializeField)) == null) {
						continue;
					}
					object value = f.GetValue(from);
					if (value is Array) {
						Array array = (Array)((Array)value).Clone();
						for (int i = 0; i < array.Length; i++) {
							Object o = array.GetValue(i) as Object;
							if (!ReferenceEquals(o, null) && map.ContainsKey(o)) {
								array.SetValue(map[o], i);
							}
						}
						value = array;
					} else if (value is Object && map.ContainsKey((Object)value)) {
						value = map[(Object)value];
					}
					f.SetValue(to, value);
				}
			}
		}
	}
}
