// Stand-in of the Unity engine (not the engine itself): colliders as world boxes, casts against them, plain rigid bodies.
// Contacts are not computed: the host sends the trigger and collision messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct ContactPoint { public Vector3 point; public Collider otherCollider; }

	public class Collision
	{
		public Collider collider;
		/// <summary>
		/// This stays an empty array here, while in Unity a collision carries the points where the
		/// two colliders touch.
		/// </summary>
		public ContactPoint[] contacts = new ContactPoint[0];
		public Collision(Collider other) { collider = other; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class Collider : Component
	{
		bool on = true;
		public bool enabled { get { return on; } set { on = value; } }
		public bool isTrigger;
		internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.one); }
		/// <summary>The world box of the local shape, through the transform's position, rotation and scale.</summary>
		public Bounds bounds
		{
			get
			{
				Bounds l = LocalBounds();
				Bounds w = new Bounds(transform.TransformPoint(l.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 c = l.center + new Vector3((i & 1) == 0 ? -l.extents.x : l.extents.x, (i & 2) == 0 ? -l.extents.y : l.extents.y, (i & 4) == 0 ? -l.extents.z : l.extents.z);
					w.Encapsulate(transform.TransformPoint(c));
				}
				return w;
			}
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Bounds LocalBounds() { return new Bounds(center, size); }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center; public float radius = 0.5f;
		internal override Bounds LocalBounds() { return new Bounds(center, Vector3.one * radius * 2); }
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center; public float radius = 0.5f, height = 2f; public int direction = 1;
		internal override Bounds LocalBounds()
		{
			Vector3 s = Vector3.one * radius * 2;
			s[direction] = Mathf.Max(height, radius * 2);
			return new Bounds(center, s);
		}
	}
	public class WheelCollider : Collider
	{
		public float radius = 0.5f, rpm;
		internal override Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.one * radius * 2); }
	}

	public enum ForceMode { Force, Acceleration, Impulse }
	public enum RigidbodyConstraints { FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public bool isKinematic, useGravity = true;
		public float mass = 1f, drag;
		public RigidbodyConstraints constraints;
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode m)
		{
			if (isKinematic) return;
			// Velocity changes at once, scaled by fixedDeltaTime; Unity gathers the force and
			// applies it in the next physics step, so velocity read right after this call differs.
			if (m == ForceMode.Force) velocity += f / mass * Time.fixedDeltaTime;
			else if (m == ForceMode.Acceleration) velocity += f * Time.fixedDeltaTime;
			else if (m == ForceMode.Impulse) velocity += f / mass;
			else velocity += f;
		}
		/// <summary>
		/// An empty body: nothing sleeps in this stub, while Unity's WakeUp wakes a sleeping
		/// rigidbody.
		/// </summary>
		public void WakeUp() { }
		/// <summary>
		/// This sets the transform at once, while Unity moves the body to the position during the
		/// next physics step.
		/// </summary>
		public void MovePosition(Vector3 p) { transform.position = p; }
		/// <summary>Sweeps this body's colliders along direction; the nearest other collider they would touch.</summary>
		public bool SweepTest(Vector3 direction, out RaycastHit hit) { return SweepTest(direction, out hit, Mathf.Infinity); }
		public bool SweepTest(Vector3 direction, out RaycastHit hit, float distance)
		{
			RaycastHit[] all = SweepTestAll(direction, distance);
			hit = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
		public RaycastHit[] SweepTestAll(Vector3 direction, float distance)
		{
			List<RaycastHit> r = new List<RaycastHit>();
			Collider[] own = gameObject.GetComponentsInChildren<Collider>();
			foreach (Collider c in own)
			{
				if (!c.enabled) continue;
				Bounds b = c.bounds;
				r.AddRange(Physics.CastAll(b.center, b.extents, direction, distance, Physics.DefaultRaycastLayers, own));
			}
			return r.OrderBy(h => h.distance).GroupBy(h => h.collider).Select(g => g.First()).ToArray();
		}
	}

	public class HingeJoint : Component
	{
		public float breakForce = Mathf.Infinity;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit h; return Raycast(origin, direction, out h, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) { return Cast(origin, Vector3.zero, direction, out hit, distance, layerMask); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hit, distance, layerMask); }

		public static bool SphereCast(Ray ray, float radius, float distance, int layerMask) { RaycastHit h; return SphereCast(ray.origin, radius, ray.direction, out h, distance, layerMask); }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			// The sphere is swept as a cube with half size radius, so hits near box edges count
			// that Unity's sphere cast would miss.
			return Cast(origin, Vector3.one * radius, direction, out hit, distance, layerMask);
		}
		public static bool CapsuleCast(Vector3 p1, Vector3 p2, float radius, Vector3 direction, float distance, int layerMask)
		{
			Bounds b = new Bounds(p1, Vector3.zero); b.Encapsulate(p2);
			RaycastHit h;
			// The capsule becomes a box around both end points, grown by radius on each side,
			// which is larger than the capsule Unity sweeps.
			return Cast(b.center, b.extents + Vector3.one * radius, direction, out h, distance, layerMask);
		}

		// A box of the given half size swept from origin along direction: each collider's world box grown by the half size, hit by the ray.
		internal static bool Cast(Vector3 origin, Vector3 half, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			RaycastHit[] all = CastAll(origin, half, direction, distance, layerMask, null);
			hit = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
		internal static RaycastHit[] CastAll(Vector3 origin, Vector3 half, Vector3 direction, float distance, int layerMask, Collider[] skip)
		{
			List<RaycastHit> r = new List<RaycastHit>();
			foreach (GameObject g in Engine.Live())
			{
				if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
				foreach (Collider c in g.GetComponents<Collider>())
					if (c.enabled && (skip == null || !skip.Contains(c))) r.AddRange(CastOne(c, origin, half, direction, distance));
			}
			return r.OrderBy(h => h.distance).ToArray();
		}
		static RaycastHit[] CastOne(Collider c, Vector3 origin, Vector3 half, Vector3 direction, float distance)
		{
			Bounds b = c.bounds;
			b.extents += half;
			if (b.Contains(origin) || direction.sqrMagnitude < 1e-12f) return new RaycastHit[0];
			Ray ray = new Ray(origin, direction);
			float d;
			if (!b.IntersectRay(ray, out d) || d > distance) return new RaycastHit[0];
			Vector3 p = ray.GetPoint(d);
			Vector3 n = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(p[i] - b.min[i]) < 1e-4f) n[i] = -1;
				else if (Mathf.Abs(p[i] - b.max[i]) < 1e-4f) n[i] = 1;
			}
			return new[] { new RaycastHit { collider = c, distance = d, point = p - Vector3.Scale(n, half) } };
		}
	}
}
