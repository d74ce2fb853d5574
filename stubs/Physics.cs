// Stand-in for the Unity engine's physics: box colliders as world-aligned boxes, trigger overlaps, ray and sphere casts, rigidbody motion.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		static int nextId;
		[NonSerialized] internal int id = ++nextId;
		public bool enabled = true;
		public bool isTrigger;

		internal bool alive { get { return enabled && gameObject.activeInHierarchy; } }

		internal virtual void WorldBox(out Vector3 min, out Vector3 max) { min = max = transform.position; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The box's eight corners through the transform, taken as an axis-aligned box.</summary>
		internal override void WorldBox(out Vector3 min, out Vector3 max)
		{
			Transform t = transform;
			Vector3 p = t.position, s = t.lossyScale;
			Quaternion r = t.rotation;
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = center + new Vector3((i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z) * 0.5f;
				Vector3 w = r * Vector3.Scale(s, corner) + p;
				min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
				max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
			}
		}
	}

	public class Rigidbody : Component
	{
		bool kinematic;
		public bool useGravity = true;

		/// <summary>A body made kinematic loses its velocity, so it starts from rest when it is let go again.</summary>
		public bool isKinematic
		{
			get { return kinematic; }
			set { kinematic = value; if (value) velocity = Vector3.zero; }
		}
		public Vector3 velocity;
		public float mass = 1;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			// Acceleration and VelocityChange are handled as Force here; in Unity, Acceleration
			// ignores mass and VelocityChange adds the vector at once.
			velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.deltaTime;
		}
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Clear() { touching = new HashSet<(Collider, Collider)>(); }

		/// <summary>Moves the bodies, then sends OnTriggerEnter and OnTriggerExit to both objects of each pair,
		/// at least one a trigger, whose boxes start or stop overlapping.</summary>
		internal static void Step()
		{
			foreach (Rigidbody rb in Engine.bodies.ToArray())
			{
				if (rb.isKinematic || !rb.gameObject.activeInHierarchy) continue;
				if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
				rb.transform.position += rb.velocity * Time.deltaTime;
			}

			List<(Collider c, Vector3 min, Vector3 max)> boxes = Boxes(~0);
			boxes.Sort((a, b) => a.min.z.CompareTo(b.min.z));
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count && boxes[j].min.z <= boxes[i].max.z; j++)
				{
					var a = boxes[i];
					var b = boxes[j];
					// Only pairs that include a trigger are tracked, and neither needs a
					// Rigidbody, unlike Unity; solid colliders here never block bodies or send
					// collision messages.
					if (!a.c.isTrigger && !b.c.isTrigger) continue;
					if (a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y) continue;
					now.Add(a.c.id < b.c.id ? (a.c, b.c) : (b.c, a.c));
				}

			HashSet<(Collider, Collider)> before = touching;
			touching = now;
			foreach (var pair in now)
				if (!before.Contains(pair)) Tell(pair, "OnTriggerEnter");
			foreach (var pair in before)
				if (!now.Contains(pair)) Tell(pair, "OnTriggerExit");
		}

		static void Tell((Collider a, Collider b) pair, string message)
		{
			if (!pair.a.alive || !pair.b.alive) return;
			Engine.SendToObject(pair.a.gameObject, message, pair.b);
			if (pair.b.alive) Engine.SendToObject(pair.b.gameObject, message, pair.a);
		}

		static List<(Collider, Vector3, Vector3)> Boxes(int mask)
		{
			List<(Collider, Vector3, Vector3)> boxes = new List<(Collider, Vector3, Vector3)>();
			foreach (Collider c in Engine.colliders)
			{
				if (!c.alive || ((1 << c.gameObject.layer) & mask) == 0) continue;
				c.WorldBox(out Vector3 min, out Vector3 max);
				boxes.Add((c, min, max));
			}
			return boxes;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(origin, 0, direction, out hitInfo, maxDistance, layerMask);
		}

		/// <summary>The ray against each box grown by the radius.</summary>
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(origin, radius, direction, out hitInfo, maxDistance, layerMask);
		}

		/// <summary>Nearest hit first, triggers included, only layers in the mask.</summary>
		static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			bool hit = false;
			foreach (var (c, min, max) in Boxes(layerMask))
			{
				Vector3 grow = new Vector3(radius, radius, radius);
				if (Enter(origin, d, min - grow, max + grow, out float t) && t <= best)
				{
					best = t;
					hit = true;
					hitInfo = new RaycastHit { collider = c, distance = t, point = origin + d * t };
				}
			}
			return hit;
		}

		static bool Enter(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tEnter)
		{
			float near = 0, far = float.MaxValue;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-8f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i]) { tEnter = 0; return false; }
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			// A ray that starts inside a box hits it at distance 0, whereas Unity's raycasts do
			// not detect a collider that contains the origin.
			tEnter = near;
			return near <= far;
		}
	}
}
