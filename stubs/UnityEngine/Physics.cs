// Plain stand-in for Unity's physics, with no solver: bodies move by their velocity, box overlaps send the
// trigger and collision messages, a hit on a material turns the sideways velocity back by its bounciness.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionY = 4, FreezeRotation = 112 }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
	}

	public class PhysicMaterial : Object {
		public float bounciness;
		public float dynamicFriction;
		public float staticFriction;

		public PhysicMaterial(string name) {
			this.name = name;
		}
	}

	public struct Bounds {
		public Vector3 center;
		public Vector3 size;

		internal Vector3 min => center - size / 2f;
		internal Vector3 max => center + size / 2f;

		internal bool Intersects(Bounds o) => min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y && min.z < o.max.z && o.min.z < max.z;
	}

	public class Collider : Component {
		public bool isTrigger;
		public PhysicMaterial sharedMaterial;
		private PhysicMaterial instance;

		public PhysicMaterial material {
			get {
				// The new material copies nothing from sharedMaterial and has zero bounciness and
				// friction, unlike Unity, whose instance starts with the shared material's values.
				if (instance == null)
					instance = new PhysicMaterial((sharedMaterial != null ? sharedMaterial.name : "Default") + " (Instance)");
				return instance;
			}
		}

		internal Rigidbody attachedRigidbody {
			get {
				for (var t = transform; t != null; t = t.parent) {
					var body = t.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
		public Vector3 center;

		// The box in the world, not turned with its object: cars face only forward or back.
		public Bounds bounds => new Bounds { center = transform.position + transform.rotation * center, size = size };
	}

	public class Collision {
		public Collider collider;
		public Vector3 relativeVelocity;

		public Transform transform => collider.transform;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		internal static readonly HashSet<(BoxCollider, BoxCollider)> overlaps = new();

		// The nearest box (not a trigger, not one that holds the origin) along the ray.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) {
			hit = new RaycastHit();
			var nearest = float.PositiveInfinity;
			var d = direction.normalized;
			foreach (var box in Colliders()) {
				var b = box.bounds;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int axis = 0; axis < 3; axis++) {
					if (Math.Abs(d[axis]) < 1e-6f) {
						far = origin[axis] < b.min[axis] || origin[axis] > b.max[axis] ? -1f : far;
						continue;
					}
					var t1 = (b.min[axis] - origin[axis]) / d[axis];
					var t2 = (b.max[axis] - origin[axis]) / d[axis];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (!box.isTrigger && near > 0f && near <= far && near < nearest) {
					nearest = near;
					hit.collider = box;
				}
			}
			return hit.collider != null;
		}

		private static List<BoxCollider> Colliders() {
			var list = new List<BoxCollider>();
			foreach (var go in Engine.objects) {
				if (go.activeInHierarchy) {
					foreach (var component in go.components) {
						if (component is BoxCollider box)
							list.Add(box);
					}
				}
			}
			return list;
		}

		internal static void Step() {
			foreach (var go in Engine.objects.ToArray()) {
				var body = go.GetComponent<Rigidbody>();
				if (body != null && go.activeInHierarchy) {
					var v = body.velocity;
					if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0)
						v.y = 0f;
					// Bodies move only by their velocity, with no gravity, drag or mass, unlike
					// Unity's Rigidbody, which falls under gravity by default.
					go.transform.position += v * Time.deltaTime;
				}
			}
			var boxes = Colliders();
			var bodies = boxes.ConvertAll(b => b.attachedRigidbody);
			var bounds = boxes.ConvertAll(b => b.bounds);
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Count; i++) {
				for (int j = i + 1; j < boxes.Count; j++) {
					if (bodies[i] != bodies[j] && bounds[i].Intersects(bounds[j]))
						now.Add((boxes[i], boxes[j]));
				}
			}
			foreach (var pair in now) {
				if (!overlaps.Contains(pair))
					Begin(pair.Item1, pair.Item2);
			}
			// Only OnTriggerExit is sent when a pair separates: there is no OnCollisionExit and no
			// Stay message, unlike Unity, which sends both.
			foreach (var (a, b) in overlaps) {
				if (!now.Contains((a, b)) && a && b && (a.isTrigger || b.isTrigger)) {
					a.gameObject.SendMessage("OnTriggerExit", b, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnTriggerExit", a, SendMessageOptions.DontRequireReceiver);
				}
			}
			overlaps.Clear();
			overlaps.UnionWith(now);
		}

		private static void Begin(BoxCollider a, BoxCollider b) {
			if (a.isTrigger || b.isTrigger) {
				a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
				return;
			}
			var bodyA = a.attachedRigidbody;
			var bodyB = b.attachedRigidbody;
			var velocityA = bodyA != null ? bodyA.velocity : Vector3.zero;
			var velocityB = bodyB != null ? bodyB.velocity : Vector3.zero;
			a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b, relativeVelocity = velocityB - velocityA }, SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a, relativeVelocity = velocityA - velocityB }, SendMessageOptions.DontRequireReceiver);
			Bounce(bodyA, b);
			Bounce(bodyB, a);
		}

		private static void Bounce(Rigidbody body, Collider other) {
			// Only the x part of the velocity is flipped, scaled by the other collider's
			// bounciness, unlike Unity, whose solver works along the contact normal and combines
			// both materials.
			if (body && other.sharedMaterial != null)
				body.velocity.x = -body.velocity.x * other.sharedMaterial.bounciness;
		}
	}
}
