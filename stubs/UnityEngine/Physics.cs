// Stand-in for the Unity engine (not Unity's code): a small 2D physics of bodies that move by
// their velocities and circle colliders whose overlaps raise trigger and collision messages.
using System.Collections.Generic;

namespace UnityEngine {
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1;
		public float drag;
		private Vector2 force;

		/// <summary>Degrees about z, not wrapped, as Unity keeps it.</summary>
		public float rotation { get { return transform.angle; } set { transform.angle = value; } }

		public void AddForce(Vector2 f) { force += f; }

		/// <summary>
		/// Does nothing here, since Step moves every active body on each call and none ever sleeps;
		/// in Unity it wakes a sleeping body.
		/// </summary>
		public void WakeUp() { }

		internal void Move(float dt) {
			velocity += force * (dt / mass);
			force = new Vector2(0, 0);
			velocity *= 1 / (1 + drag * dt);
			transform.position += (Vector3)(velocity * dt);
			rotation += angularVelocity * dt;
		}
	}

	public abstract class Collider2D : Behaviour {
		public bool isTrigger;

		internal abstract float reach { get; }

		/// <summary>The body this collider moves with: its own, or the nearest parent's.</summary>
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;

		internal override float reach { get { return radius; } }
	}

	public class Collision2D {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public static class Physics2D {
		private static readonly HashSet<long> ignored = new HashSet<long>();
		private static HashSet<KeyValuePair<Collider2D, Collider2D>> touching = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

		/// <summary>
		/// Can only add a pair of layers: there is no third argument to turn collisions between
		/// them back on, as Unity's IgnoreLayerCollision has.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2) {
			ignored.Add(Key(layer1, layer2));
			ignored.Add(Key(layer2, layer1));
		}

		private static long Key(int a, int b) { return ((long)a << 32) | (uint)b; }

		private static List<Collider2D> Colliders() {
			List<Collider2D> all = new List<Collider2D>();
			foreach (GameObject go in Engine.objects) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						Collider2D col = c as Collider2D;
						if (col != null && col.enabled) {
							all.Add(col);
						}
					}
				}
			}
			return all;
		}

		/// <summary>
		/// Takes no layer mask or depth range, which Unity's overloads accept, so it returns every
		/// enabled collider within reach of the point.
		/// </summary>
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) {
			return Colliders().FindAll(c => ((Vector2)c.transform.position - point).magnitude < c.reach + radius).ToArray();
		}

		internal static void Step(float dt) {
			foreach (GameObject go in Engine.objects.ToArray()) {
				Rigidbody2D body = go.activeInHierarchy ? go.GetComponent<Rigidbody2D>() : null;
				if (body != null) {
					body.Move(dt);
				}
			}
			List<Collider2D> all = Colliders();
			Rigidbody2D[] bodies = all.ConvertAll(c => c.attachedRigidbody).ToArray();
			HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider2D a = all[i], b = all[j];
					Rigidbody2D bodyA = bodies[i], bodyB = bodies[j];
					if ((bodyA == null && bodyB == null) || bodyA == bodyB || ignored.Contains(Key(a.gameObject.layer, b.gameObject.layer))) {
						continue;
					}
					Vector2 apart = (Vector2)b.transform.position - (Vector2)a.transform.position;
					float overlap = a.reach + b.reach - apart.magnitude;
					if (overlap <= 0) {
						continue;
					}
					now.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
					if (!a.isTrigger && !b.isTrigger) {
						Vector2 push = apart.normalized * overlap;
						float share = bodyA != null && bodyB != null ? 0.5f : 1;
						if (bodyA != null) {
							bodyA.transform.position -= (Vector3)(push * share);
						}
						if (bodyB != null) {
							bodyB.transform.position += (Vector3)(push * share);
						}
					}
				}
			}
			foreach (KeyValuePair<Collider2D, Collider2D> pair in now) {
				Report(pair, touching.Contains(pair) ? "Stay" : "Enter");
			}
			foreach (KeyValuePair<Collider2D, Collider2D> pair in touching) {
				if (!now.Contains(pair) && pair.Key != null && pair.Value != null) {
					Report(pair, "Exit");
				}
			}
			touching = now;
		}

		private static void Report(KeyValuePair<Collider2D, Collider2D> pair, string phase) {
			bool trigger = pair.Key.isTrigger || pair.Value.isTrigger;
			Tell(pair.Key, pair.Value, trigger, phase);
			Tell(pair.Value, pair.Key, trigger, phase);
		}

		/// <summary>The collider's object hears of the other, and so does its body's object.</summary>
		private static void Tell(Collider2D self, Collider2D other, bool trigger, string phase) {
			object what = trigger ? (object)other : new Collision2D { gameObject = other.gameObject };
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
			Engine.Send(self.gameObject, message, what, true);
			Rigidbody2D body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) {
				Engine.Send(body.gameObject, message, what, true);
			}
		}
	}
}
