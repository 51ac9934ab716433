// Stand-in for UnityEngine's physics and navigation: colliders, Rigidbody, Physics queries and triggers, LayerMask, NavMesh/NavMeshAgent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints { FreezePositionY = 1, FreezeRotationX = 2, FreezeRotationY = 4, FreezeRotationZ = 8 }

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform => collider?.transform;
	}

	public struct LayerMask
	{
		static readonly string[] names = { "", "Ignore Raycast", "LIVING", "UNDEAD", "Scenery", "PLAYER CONTAINING", "ShopTrigger" };
		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
	}

	public abstract class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody
		{
			get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
		internal bool Live => enabled && !destroyed && go != null && !go.destroyed && !go.isAsset && go.activeInHierarchy;
		internal float Scale { get { var s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		/// <summary>Shape = the points within Radius of the core (a point, a segment or a box).</summary>
		internal abstract float Radius { get; }
		internal abstract Vector3 CoreClosest(Vector3 p);
		internal abstract bool RayCore(Ray ray, out float t, out Vector3 normal);
		internal Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 c = CoreClosest(p), d = p - c;
			return d.magnitude <= Radius ? p : c + d.normalized * Radius;
		}
		public abstract Bounds bounds { get; }
		internal bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			if (!RayCore(ray, out float t, out Vector3 n) || t < 0 || t > maxDistance) return false;
			hit = new RaycastHit { point = ray.GetPoint(t), normal = n, distance = t, collider = this };
			return true;
		}
		// Sphere-swept segment a..b against a ray: the nearest entry, if the origin is outside.
		internal static bool RaySwept(Ray ray, Vector3 a, Vector3 b, float r, out float t, out Vector3 n)
		{
			t = float.MaxValue; n = Vector3.zero;
			Vector3 o = ray.origin, d = ray.direction, ax = b - a;
			float len = ax.magnitude;
			Vector3 q = ClosestOnSegment(a, b, o);
			if ((o - q).sqrMagnitude < r * r) return false;
			foreach (var c in len < 1e-6f ? new[] { a } : new[] { a, b })
			{
				Vector3 m = o - c; float bb = Vector3.Dot(m, d), cc = m.sqrMagnitude - r * r, disc = bb * bb - cc;
				if (cc > 0 && bb < 0 && disc >= 0) { float tt = -bb - (float)Math.Sqrt(disc); if (tt < t) { t = tt; n = (ray.GetPoint(tt) - c).normalized; } }
			}
			if (len > 1e-6f)
			{
				ax /= len;
				Vector3 m = o - a, dp = d - Vector3.Dot(d, ax) * ax, mp = m - Vector3.Dot(m, ax) * ax;
				float A = dp.sqrMagnitude, B = Vector3.Dot(mp, dp), C = mp.sqrMagnitude - r * r, disc = B * B - A * C;
				if (A > 1e-9f && disc >= 0)
				{
					float tt = (-B - (float)Math.Sqrt(disc)) / A, s = Vector3.Dot(m + d * tt, ax);
					if (tt >= 0 && s >= 0 && s <= len && tt < t) { t = tt; n = (ray.GetPoint(tt) - (a + ax * s)).normalized; }
				}
			}
			return t < float.MaxValue;
		}
		internal static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a; float l = ab.sqrMagnitude;
			return l < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
		}
		internal static float Distance(Collider a, Collider b)
		{
			Vector3 p = a.CoreClosest(b.CoreClosest(a.transform.position)), q = b.CoreClosest(p);
			for (int i = 0; i < 12; i++) { p = a.CoreClosest(q); q = b.CoreClosest(p); }
			return (p - q).magnitude - a.Radius - b.Radius;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; }
		internal override float Radius => radius * Scale;
		internal override Vector3 CoreClosest(Vector3 p) => transform.TransformPoint(center);
		internal override bool RayCore(Ray ray, out float t, out Vector3 n) { var c = CoreClosest(Vector3.zero); return RaySwept(ray, c, c, Radius, out t, out n); }
		public override Bounds bounds => new Bounds(CoreClosest(Vector3.zero), Vector3.one * (2 * Radius));
	}

	/// <summary>Unity's default capsule (the only one the game's objects carry): radius 0.5, height 2, along local Y.</summary>
	public class CapsuleCollider : Collider
	{
		internal override float Radius { get { var s = transform.lossyScale; return 0.5f * Math.Max(Math.Abs(s.x), Math.Abs(s.z)); } }
		void Ends(out Vector3 a, out Vector3 b)
		{
			Vector3 c = transform.position, ax = transform.up;
			float half = Math.Max(0, Math.Abs(transform.lossyScale.y) - Radius);
			a = c - ax * half; b = c + ax * half;
		}
		internal override Vector3 CoreClosest(Vector3 p) { Ends(out var a, out var b); return ClosestOnSegment(a, b, p); }
		internal override bool RayCore(Ray ray, out float t, out Vector3 n) { Ends(out var a, out var b); return RaySwept(ray, a, b, Radius, out t, out n); }
		public override Bounds bounds { get { Ends(out var a, out var b); var bb = new Bounds(a, Vector3.one * 2 * Radius); bb.Encapsulate(new Bounds(b, Vector3.one * 2 * Radius)); return bb; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 extents => size * 0.5f;
		internal override float Radius => 0;
		Vector3 Half { get { var s = transform.lossyScale; return new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f; } }
		internal override Vector3 CoreClosest(Vector3 p)
		{
			Vector3 c = transform.position, h = Half, l = transform.InverseTransformDirection(p - c);
			return c + transform.TransformDirection(new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z)));
		}
		internal override bool RayCore(Ray ray, out float t, out Vector3 n)
		{
			Vector3 c = transform.position, h = Half, o = transform.InverseTransformDirection(ray.origin - c), d = transform.InverseTransformDirection(ray.direction);
			float tmin = float.MinValue, tmax = float.MaxValue; int axis = -1; float sign = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f) { if (Math.Abs(o[i]) > h[i]) { t = 0; n = Vector3.zero; return false; } continue; }
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				if (t1 > t2) { var x = t1; t1 = t2; t2 = x; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = -Math.Sign(d[i]); }
				tmax = Math.Min(tmax, t2);
			}
			t = tmin; n = Vector3.zero;
			if (axis < 0 || tmin > tmax || tmin < 0) return false;
			var ln = Vector3.zero; ln[axis] = sign;
			n = transform.TransformDirection(ln);
			return true;
		}
		public override Bounds bounds
		{
			get
			{
				Vector3 c = transform.position, h = Half, e = Vector3.zero;
				foreach (var ax in new[] { Vector3.right * h.x, Vector3.up * h.y, Vector3.forward * h.z })
				{ var w = transform.TransformDirection(ax); e += new Vector3(Math.Abs(w.x), Math.Abs(w.y), Math.Abs(w.z)); }
				return new Bounds(c, e * 2);
			}
		}
	}

	public class Rigidbody : Component
	{
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		Vector3 velocity, angularVelocity, accel, angAccel, dw;

		public void AddForce(Vector3 force) => accel += force / Math.Max(mass, 1e-7f);
		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			AddForce(force);
			AddTorque(Vector3.Cross(position - transform.position, force), ForceMode.Force);
		}
		/// <summary>
		/// Force-mode torque is divided by mass here, where Unity divides it by the body's inertia
		/// tensor, so the same torque gives a different spin than in Unity.
		/// </summary>
		void AddTorque(Vector3 torque, ForceMode mode) { if (mode == ForceMode.Force) angAccel += torque / Math.Max(mass, 1e-7f); else dw += torque; }
		public void AddTorque(float x, float y, float z, ForceMode mode) => AddTorque(new Vector3(x, y, z), mode);

		internal void Integrate(float dt)
		{
			var cf = GetComponent<ConstantForce>();
			if (cf != null && cf.enabled) AddForce(transform.TransformDirection(cf.relativeForce));
			if (!isKinematic)
			{
				Vector3 v = velocity + (accel + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
				Vector3 w = angularVelocity + angAccel * dt + dw;
				v /= 1 + drag * dt;
				w /= 1 + 0.05f * dt;
				var c = constraints;
				if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
				if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
				if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
				if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
				velocity = v; angularVelocity = w;
				transform.position += v * dt;
				if (w.sqrMagnitude > 1e-12f) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
			}
			accel = angAccel = dw = Vector3.zero;
		}
		internal void Rest(float depth)
		{
			if (!useGravity || isKinematic) return;
			transform.position += Vector3.up * depth;
			if (velocity.y < 0) velocity = new Vector3(velocity.x, 0, velocity.z);
		}
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 relativeForce { get; set; }
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 1);
		internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> Colliders(int mask) =>
			Engine.SceneObjects().Where(g => g.activeInHierarchy && (mask & (1 << g.layer)) != 0).SelectMany(g => g.components).OfType<Collider>().Where(c => c.Live);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			var ray = new Ray(origin, direction);
			hitInfo = default(RaycastHit);
			foreach (var c in Colliders(layerMask))
				if (c.Raycast(ray, distance, out var h) && (hitInfo.collider == null || h.distance < hitInfo.distance)) hitInfo = h;
			return hitInfo.collider != null;
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, -1);
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
			Colliders(layerMask).Where(c => (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();

		static bool[,] ignored = new bool[32, 32];
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { ignored[layer1, layer2] = ignored[layer2, layer1] = ignore; }

		internal static void Reset() { contacts = new HashSet<(Collider, Collider)>(); ignored = new bool[32, 32]; }

		internal static void Simulate(float dt)
		{
			foreach (var rb in Engine.Live<Rigidbody>()) rb.Integrate(dt);
			var cols = Colliders(-1).ToArray();
			var bounds = cols.Select(c => c.bounds).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Length; i++)
				for (int j = i + 1; j < cols.Length; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = a.attachedRigidbody, rbb = b.attachedRigidbody;
					if (ra == null && rbb == null || ra == rbb || ignored[a.gameObject.layer, b.gameObject.layer] || !bounds[i].Intersects(bounds[j])) continue;
					float d = Collider.Distance(a, b);
					// Solid pairs only push a gravity-driven body straight up by the overlap, and
					// two bodies that both have rigidbodies are never separated; Unity separates
					// along the contact normal and also sends collision messages, which this stub
					// never does.
					if (a.isTrigger || b.isTrigger) { if (d <= 1e-4f) now.Add((a, b)); }
					// A falling body comes to rest on a still solid beneath it.
					else if (d < 0 && (ra == null || rbb == null)) (ra ?? rbb).Rest(-d);
				}
			// Unlike Unity, a pair that stops touching gets no OnTriggerExit: contacts is simply
			// replaced by this frame's set.
			foreach (var p in now) if (!contacts.Contains(p)) Send(p, "OnTriggerEnter");
			foreach (var p in now) Send(p, "OnTriggerStay");
			contacts = now;
		}
		static void Send((Collider a, Collider b) p, string message)
		{
			Notify(p.a, p.b, message);
			Notify(p.b, p.a, message);
		}
		static void Notify(Collider self, Collider other, string message)
		{
			if (!self.Live || !other.Live) return;
			var targets = new List<GameObject> { self.gameObject };
			var rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
			foreach (var g in targets)
				foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
					if (!mb.destroyed) Engine.Call(mb, message, other);
		}
	}

	public enum ObstacleAvoidanceType { HighQualityObstacleAvoidance }

	public class NavMeshPath
	{
		public Vector3[] corners { get; internal set; } = new Vector3[0];
	}

	public static class NavMesh
	{
		/// <summary>The game asks only for "Everything", which names no layer; CalculatePath ignores the mask.</summary>
		public static int GetNavMeshLayerFromName(string layerName) => -1;
		/// <summary>
		/// Always succeeds with a straight two-corner path that ignores obstacles; Unity's routes
		/// over the baked NavMesh and returns false when no path can be found.
		/// </summary>
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int passableMask, NavMeshPath path)
		{
			path.corners = new[] { sourcePosition, targetPosition };
			return true;
		}
	}

	/// <summary>Walks in a straight line toward its destination at its speed, once per frame.</summary>
	public class NavMeshAgent : Behaviour, ITicking
	{
		Vector3 dest;
		public float speed { get; set; } = 3.5f;
		public float radius { get; set; }
		public float baseOffset { get; set; }
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; }
		bool hasPath;
		/// <summary>
		/// SetDestination and Warp accept any point and always return true; Unity's return false
		/// when the point cannot be placed on the NavMesh.
		/// </summary>
		public bool SetDestination(Vector3 target) { dest = target; hasPath = true; return true; }
		public bool Warp(Vector3 newPosition) { transform.position = newPosition; hasPath = false; return true; }

		/// <summary>
		/// Moves at full speed from the first frame, in the XZ plane only; Unity's agent
		/// accelerates, brakes near its destination and follows the NavMesh height.
		/// </summary>
		void ITicking.Tick(float dt)
		{
			Vector3 d = dest - transform.position;
			d.y = 0;
			float dist = d.magnitude;
			if (!enabled || !hasPath || dt <= 0 || dist < 1e-3f) return;
			transform.position += d / dist * Math.Min(speed * dt, dist);
			transform.rotation = Quaternion.LookRotation(d, Vector3.up);
		}
	}
}
