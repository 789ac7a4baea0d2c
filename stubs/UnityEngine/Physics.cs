// Stand-in of the Unity engine: colliders, rigidbodies, physics queries and contact messages. There are
// no dynamics; boxes are tested by their world bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body) return body;
				}
				return null;
			}
		}

		/// <summary>
		/// A plain Collider has a zero-size box at its transform's position in this stub, while
		/// Unity's collider bounds enclose the collider's actual shape in world space.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public Vector3 ClosestPointOnBounds(Vector3 position) {
			Bounds b = bounds;
			Vector3 min = b.center - b.extents, max = b.center + b.extents;
			return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
		}

		internal virtual bool touchesSphere(Vector3 center, float radius) {
			return (ClosestPointOnBounds(center) - center).sqrMagnitude <= radius * radius;
		}

		internal bool touches(Collider other) {
			if (other is SphereCollider s) return touchesSphere(s.worldCenter, s.worldRadius);
			if (this is SphereCollider mine) return other.touchesSphere(mine.worldCenter, mine.worldRadius);
			return bounds.Intersects(other.bounds);
		}

		// Distance along a unit ray to where it enters the collider; a ray that starts inside hits nothing, as in Unity.
		internal virtual bool raycast(Vector3 origin, Vector3 direction, out float distance) {
			Bounds b = bounds;
			Vector3 min = b.center - b.extents, max = b.center + b.extents;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			distance = 0;
			for (int axis = 0; axis < 3; axis++) {
				float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
				float d = axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z;
				float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
				float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
				if (Mathf.Abs(d) < 1e-8f) {
					if (o < lo || o > hi) return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			distance = near;
			return near <= far && near >= 0;
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
		internal float worldRadius {
			get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}

		public override Bounds bounds { get { return new Bounds(worldCenter, Vector3.one * (2 * worldRadius)); } }

		internal override bool touchesSphere(Vector3 point, float r) {
			float reach = worldRadius + r;
			return (worldCenter - point).sqrMagnitude <= reach * reach;
		}

		internal override bool raycast(Vector3 origin, Vector3 direction, out float distance) {
			Vector3 toOrigin = origin - worldCenter;
			float r = worldRadius, b = Vector3.Dot(toOrigin, direction), c = toOrigin.sqrMagnitude - r * r;
			float discriminant = b * b - c;
			distance = -b - Mathf.Sqrt(Mathf.Max(0, discriminant));
			return c > 0 && discriminant >= 0 && distance >= 0;
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public bool freezeRotation;
	}

	public struct RaycastHit {
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collision {
		public Collider collider;
	}

	public static class Physics {
		static HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static HashSet<(int, int)> touching = new HashSet<(int, int)>();

		static (int, int) pair(Collider a, Collider b) {
			return a.GetInstanceID() < b.GetInstanceID() ? (a.GetInstanceID(), b.GetInstanceID()) : (b.GetInstanceID(), a.GetInstanceID());
		}

		static List<Collider> active() { return Host.liveComponents<Collider>().Where(c => c.enabled).ToList(); }

		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			return active().Where(c => c.touchesSphere(position, radius)).ToArray();
		}

		/// <summary>
		/// No layer mask is taken, so a collider on the Ignore Raycast layer can still be hit here,
		/// where Unity's default mask skips that layer.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) {
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			direction = direction.normalized;
			foreach (Collider c in active()) {
				if (c.raycast(origin, direction, out float d) && d <= maxDistance && d < hitInfo.distance) {
					hitInfo = new RaycastHit { distance = d, collider = c };
				}
			}
			return hitInfo.collider != null;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo); }

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) {
			if (ignore) ignored.Add(pair(collider1, collider2)); else ignored.Remove(pair(collider1, collider2));
		}

		// A pair that starts to overlap, one of it on a Rigidbody, the two not of the same body, gets its
		// enter message: OnTriggerEnter when either is a trigger, else OnCollisionEnter.
		internal static void contacts() {
			List<Collider> all = active();
			var bodies = all.Select(c => c.attachedRigidbody).ToList();
			var now = new HashSet<(int, int)>();
			var entered = new List<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					if (bodies[i] == null && bodies[j] == null || bodies[i] == bodies[j]) continue;
					var key = pair(all[i], all[j]);
					if (ignored.Contains(key) || !all[i].touches(all[j])) continue;
					now.Add(key);
					if (!touching.Contains(key)) entered.Add((all[i], all[j]));
				}
			}
			touching = now;
			// Only the enter messages are sent, with no Stay or Exit messages as Unity also sends,
			// and a collision pair gets OnCollisionEnter even when neither body is non-kinematic,
			// which Unity requires.
			foreach (var (a, b) in entered) {
				if (a.isTrigger || b.isTrigger) {
					a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
				} else {
					a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b }, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a }, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		internal static void clear() {
			ignored.Clear();
			touching.Clear();
		}
	}
}
