// Stand-in for the Unity engine (not Unity's code): objects, game objects, components and the
// transform hierarchy, with only the members that the game's scripts and the host call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Only HideInHierarchy is defined, with Unity's value of 1; Unity's HideFlags has several
	/// more.
	/// </summary>
	public enum HideFlags { HideInHierarchy = 1 }

	/// <summary>Marks a private field that Instantiate copies like a public one.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	/// <summary>AddComponent adds the named component first when the object lacks it.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class Object {
		private string objectName = "";
		public HideFlags hideFlags;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b) {
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }


		/// <summary>Copies a game object (or a component's object) with its children; references
		/// inside the copy point at the copy, as in Unity.</summary>
		public static Object Instantiate(Object original) {
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> made = new List<GameObject>();
			Engine.building++;
			GameObject copy;
			try {
				copy = Engine.Clone(source, null, map, made);
				foreach (KeyValuePair<Object, Object> pair in map) {
					if (pair.Key is Component) {
						Engine.CopyFields((Component)pair.Key, (Component)pair.Value, map);
					}
				}
			} finally {
				Engine.building--;
			}
			copy.name = source.name + "(Clone)";
			// While a level or prefab is being built, the copies are not woken here, unlike
			// Unity's Instantiate, which runs Awake and OnEnable on an active copy at once; a
			// level load wakes them with the rest of its objects, and a prefab's copies never
			// wake.
			if (Engine.building == 0) {
				Engine.built.RemoveAll(made.Contains);
				Engine.Wake(made);
			}
			return map[original];
		}

		public static void Destroy(Object o) {
			if (o != null && !Engine.doomed.Contains(o)) {
				Engine.doomed.Add(o);
			}
		}

		public static void DontDestroyOnLoad(Object o) {
			GameObject go = o is Component ? ((Component)o).gameObject : (GameObject)o;
			go.transform.root.gameObject.keep = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				foreach (Component c in go.components) {
					if (c is T && !c.destroyed) {
						found.Add((T)(Object)c);
					}
				}
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool keep;
		private readonly Transform ownTransform;

		public GameObject(string name) {
			this.name = name;
			ownTransform = new Transform();
			ownTransform.gameObject = this;
			components.Add(ownTransform);
			Engine.Register(this);
		}

		public Transform transform { get { return ownTransform; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (active == value || Engine.building > 0) {
				active = value;
				return;
			}
			List<GameObject> before = new List<GameObject>();
			foreach (Transform t in transform.Descendants()) {
				if (t.gameObject.activeInHierarchy) {
					before.Add(t.gameObject);
				}
			}
			active = value;
			List<GameObject> woke = new List<GameObject>();
			foreach (Transform t in transform.Descendants()) {
				bool now = t.gameObject.activeInHierarchy;
				if (now && !before.Contains(t.gameObject)) {
					woke.Add(t.gameObject);
				} else if (!now && before.Contains(t.gameObject)) {
					Engine.DisableAll(t.gameObject);
				}
			}
			Engine.Wake(woke);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className) {
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				Type type = assembly.GetType(className);
				if (type != null && typeof(Component).IsAssignableFrom(type)) {
					return AddComponent(type);
				}
			}
			return null;
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(required.type) == null) {
					AddComponent(required.type);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			// A component added while a level or prefab is being built is likewise not woken here,
			// where Unity would run its Awake at once.
			if (Engine.building == 0 && activeInHierarchy) {
				Engine.Wake(c);
			}
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c) && !c.destroyed) {
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() where T : class {
			return components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => c as T).ToArray();
		}

		/// <summary>
		/// A message that no component takes is dropped silently, unlike Unity, whose default
		/// RequireReceiver option logs an error.
		/// </summary>
		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true); }

		/// <summary>Sends the message to this object and every one below it.</summary>
		public void BroadcastMessage(string methodName) {
			foreach (Transform t in transform.Descendants()) {
				t.gameObject.SendMessage(methodName);
			}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		public static GameObject FindGameObjectWithTag(string tag) {
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			// Any tag string is accepted, and an unknown one gives an empty array, unlike Unity,
			// which throws when the tag is not defined.
			return Engine.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public bool CompareTag(string tag) { return gameObject.tag == tag; }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

		public T GetComponentInParent<T>() where T : class {
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T>();
				if (found != null) {
					return found;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : class {
			foreach (Transform t in transform.Descendants()) {
				T found = t.gameObject.GetComponent<T>();
				if (found != null && t.gameObject.activeInHierarchy) {
					return found;
				}
			}
			return null;
		}

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }

		public void SendMessageUpwards(string methodName, object value) {
			for (Transform t = transform; t != null; t = t.parent) {
				t.gameObject.SendMessage(methodName, value);
			}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
	}

	public class Behaviour : Component {
		[SerializeField] private bool isEnabled = true;
		internal bool awoken;
		internal bool started;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) {
					return;
				}
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy) {
					Engine.Invoke(this, value ? "OnEnable" : "OnDisable", null, false);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour { }

	/// <summary>
	/// Only a position and a rotation about z are kept, with no scale, so unlike Unity a parent's
	/// scale never affects TransformPoint or its children.
	/// </summary>
	public class Transform : Component {
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		private Vector3 local;
		private float localAngle;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				float worldAngle = angle;
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
				position = world;
				angle = worldAngle;
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 localPosition { get { return local; } set { local = value; } }

		public Vector3 position {
			get { return parentTransform == null ? local : parentTransform.TransformPoint(local); }
			set { local = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		/// <summary>The world rotation about z in degrees, as Rigidbody2D.rotation reads it.</summary>
		internal float angle {
			get { return parentTransform == null ? localAngle : parentTransform.angle + localAngle; }
			set { localAngle = parentTransform == null ? value : value - parentTransform.angle; }
		}

		public Quaternion rotation {
			get { return Quaternion.Euler(0, 0, angle); }
			set { angle = value.eulerAngles.z; }
		}

		public Vector3 TransformPoint(Vector3 point) { return position + rotation * point; }
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

		internal Vector3 InverseTransformPoint(Vector3 point) {
			return Quaternion.Euler(0, 0, -angle) * (point - position);
		}

		/// <summary>This transform and every one below it, depth first.</summary>
		internal IEnumerable<Transform> Descendants() {
			yield return this;
			foreach (Transform child in children.ToArray()) {
				foreach (Transform t in child.Descendants()) {
					yield return t;
				}
			}
		}
	}
}
