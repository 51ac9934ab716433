// Stand-in for UnityEngine's physics and navigation: colliders, Rigidbody, Physics queries and triggers, LayerMask, NavMesh/NavMeshAgent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
	}

	public struct LayerMask
	{
		static readonly string[] names = new string[32];
		static LayerMask()
		{
			names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water";
			names[8] = "LIVING"; names[9] = "UNDEAD"; names[10] = "Scenery"; names[11] = "PLAYER CONTAINING"; names[12] = "ShopTrigger";
		}
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int i) => new LayerMask { value = i };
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

	public class CapsuleCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
		public Vector3 center { get; set; }
		Vector3 Axis => direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
		internal override float Radius
		{
			get { var s = transform.lossyScale; float a = Math.Abs(s.x), b = Math.Abs(s.y), c = Math.Abs(s.z);
				return radius * (direction == 0 ? Math.Max(b, c) : direction == 2 ? Math.Max(a, b) : Math.Max(a, c)); }
		}
		void Ends(out Vector3 a, out Vector3 b)
		{
			Vector3 c = transform.TransformPoint(center), ax = transform.TransformDirection(Axis);
			float half = Math.Max(0, height * Math.Abs(transform.lossyScale[direction]) / 2 - Radius);
			a = c - ax * half; b = c + ax * half;
		}
		internal override Vector3 CoreClosest(Vector3 p) { Ends(out var a, out var b); return ClosestOnSegment(a, b, p); }
		internal override bool RayCore(Ray ray, out float t, out Vector3 n) { Ends(out var a, out var b); return RaySwept(ray, a, b, Radius, out t, out n); }
		public override Bounds bounds { get { Ends(out var a, out var b); var bb = new Bounds(a, Vector3.one * 2 * Radius); bb.Encapsulate(new Bounds(b, Vector3.one * 2 * Radius)); return bb; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
		internal override float Radius => 0;
		Vector3 Half { get { var s = transform.lossyScale; return new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f; } }
		internal override Vector3 CoreClosest(Vector3 p)
		{
			Vector3 c = transform.TransformPoint(center), h = Half, l = transform.InverseTransformDirection(p - c);
			return c + transform.TransformDirection(new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z)));
		}
		internal override bool RayCore(Ray ray, out float t, out Vector3 n)
		{
			Vector3 c = transform.TransformPoint(center), h = Half, o = transform.InverseTransformDirection(ray.origin - c), d = transform.InverseTransformDirection(ray.direction);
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
				Vector3 c = transform.TransformPoint(center), h = Half, e = Vector3.zero;
				foreach (var ax in new[] { Vector3.right * h.x, Vector3.up * h.y, Vector3.forward * h.z })
				{ var w = transform.TransformDirection(ax); e += new Vector3(Math.Abs(w.x), Math.Abs(w.y), Math.Abs(w.z)); }
				return new Bounds(c, e * 2);
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		Vector3 accel, dv, angAccel, dw;

		void Add(ref Vector3 a, ref Vector3 d, Vector3 f, ForceMode mode)
		{
			float m = Math.Max(mass, 1e-7f);
			switch (mode)
			{
				case ForceMode.Force: a += f / m; break;
				case ForceMode.Acceleration: a += f; break;
				case ForceMode.Impulse: d += f / m; break;
				default: d += f; break;
			}
		}
		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		public void AddForce(Vector3 force, ForceMode mode) => Add(ref accel, ref dv, force, mode);
		public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForceAtPosition(force, position, ForceMode.Force);
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.position, force), mode);
		}
		public void AddTorque(Vector3 torque, ForceMode mode) => Add(ref angAccel, ref dw, torque, mode);
		public void AddTorque(float x, float y, float z, ForceMode mode) => AddTorque(new Vector3(x, y, z), mode);

		internal void Integrate(float dt)
		{
			var cf = GetComponent<ConstantForce>();
			if (cf != null && cf.enabled)
			{
				AddForce(cf.force + transform.TransformDirection(cf.relativeForce));
			}
			if (!isKinematic)
			{
				Vector3 v = velocity + (accel + (useGravity ? Physics.gravity : Vector3.zero)) * dt + dv;
				Vector3 w = angularVelocity + angAccel * dt + dw;
				v /= 1 + drag * dt;
				w /= 1 + 0.05f * dt;
				var c = constraints;
				if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
				if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
				if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
				if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
				if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
				if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
				velocity = v; angularVelocity = w;
				transform.position += v * dt;
				if (w.sqrMagnitude > 1e-12f) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
			}
			accel = dv = angAccel = dw = Vector3.zero;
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
		public Vector3 force { get; set; }
		public Vector3 relativeForce { get; set; }
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);
		internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> Colliders(int mask) =>
			Engine.SceneObjects().Where(g => g.activeInHierarchy && (mask & (1 << g.layer)) != 0).SelectMany(g => g.components).OfType<Collider>().Where(c => c.Live);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			var all = RaycastAll(new Ray(origin, direction), distance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : default(RaycastHit);
			return all.Length > 0;
		}
		static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			if (ray.direction.sqrMagnitude < 1e-12f) return hits.ToArray();
			foreach (var c in Colliders(layerMask))
				if (c.Raycast(ray, distance, out var h)) hits.Add(h);
			return hits.OrderBy(h => h.distance).ToArray();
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
					if (a.isTrigger || b.isTrigger) { if (d <= 1e-4f) now.Add((a, b)); }
					// A falling body comes to rest on a still solid beneath it.
					else if (d < 0 && (ra == null || rbb == null)) (ra ?? rbb).Rest(-d);
				}
			foreach (var p in now) Send(p, contacts.Contains(p) ? null : "OnTriggerEnter");
			foreach (var p in now) Send(p, "OnTriggerStay");
			foreach (var p in contacts) if (!now.Contains(p) && p.Item1.Live && p.Item2.Live) Send(p, "OnTriggerExit");
			contacts = now;
		}
		static void Send((Collider a, Collider b) p, string message)
		{
			if (message == null) return;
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

	public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, MedQualityObstacleAvoidance, GoodQualityObstacleAvoidance, HighQualityObstacleAvoidance }

	public class NavMeshPath
	{
		public Vector3[] corners { get; internal set; } = new Vector3[0];
	}

	public static class NavMesh
	{
		public static int GetNavMeshLayerFromName(string layerName) => layerName == "Default" ? 0 : layerName == "Not Walkable" ? 1 : layerName == "Jump" ? 2 : -1;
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
		public float radius { get; set; } = 0.5f;
		public float baseOffset { get; set; }
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		bool hasPath;
		public bool SetDestination(Vector3 target) { dest = target; hasPath = true; return true; }
		public bool Warp(Vector3 newPosition) { transform.position = newPosition; hasPath = false; return true; }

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
