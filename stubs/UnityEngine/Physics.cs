// Stand-in for Unity's physics (UnityEngine.dll): sphere and box colliders, rigidbodies moved by
// velocity and gravity, enter messages when colliders start to overlap, raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		static int ids;
		[NonSerialized] internal int id = ++ids;
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody { get { return gameObject.rigidbody; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			// There is no mass in this stub, so Force acts as Acceleration and Impulse acts as
			// VelocityChange, as if every body weighed 1. The change also lands at once. Unity
			// divides Force and Impulse by the body's mass and applies forces at the next physics
			// step.
			velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.deltaTime : force;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<long> touching = new HashSet<long>();

		static IEnumerable<Collider> Live()
		{
			return Engine.Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed);
		}

		/// <summary>
		/// Moves the bodies that are not kinematic, then sends OnTriggerEnter (when either collider
		/// is a trigger) or OnCollisionEnter (when a body is not kinematic) to both colliders of each
		/// pair that starts to overlap, where at least one has a Rigidbody.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody rb in Engine.Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
			{
				if (rb.isKinematic) continue;
				if (rb.useGravity) rb.velocity += gravity * dt;
				rb.transform.position += rb.velocity * dt;
			}
			Collider[] all = Live().ToArray();
			var now = new HashSet<long>();
			var started = new List<Tuple<Collider, Collider, Vector3>>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra == null && rb == null || a.gameObject == b.gameObject) continue;
					if (!a.isTrigger && !b.isTrigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					Vector3 normal;
					float depth = Overlap(a, b, out normal);
					if (depth <= 0) continue;
					// A body that is not kinematic is pushed out of what it hits.
					if (!a.isTrigger && !b.isTrigger)
					{
						if (ra != null && !ra.isKinematic) a.transform.position += normal * (rb != null && !rb.isKinematic ? depth / 2 : depth);
						else b.transform.position -= normal * depth;
						if (ra != null && !ra.isKinematic && rb != null && !rb.isKinematic) b.transform.position -= normal * (depth / 2);
					}
					long key = Math.Min(a.id, b.id) * 100000000L + Math.Max(a.id, b.id);
					now.Add(key);
					if (!touching.Contains(key)) started.Add(Tuple.Create(a, b, normal));
				}
			touching = now;
			// Only enter messages are sent here. Unity also sends Stay and Exit messages for
			// triggers and collisions.
			foreach (var pair in started)
			{
				Collider a = pair.Item1, b = pair.Item2;
				if (a.isTrigger || b.isTrigger)
				{
					a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
					continue;
				}
				a.gameObject.SendMessage("OnCollisionEnter", Hit(b, pair.Item3), SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnCollisionEnter", Hit(a, -pair.Item3), SendMessageOptions.DontRequireReceiver);
			}
		}

		static Collision Hit(Collider other, Vector3 normal)
		{
			// The contact point is the other collider's centre in this stub, while Unity gives a
			// point where the two surfaces touch.
			return new Collision { gameObject = other.gameObject, collider = other, contacts = new[] { new ContactPoint { point = other.transform.position, normal = normal } } };
		}

		static void Shape(Collider c, out Vector3 center, out Vector3 half, out bool sphere)
		{
			Vector3 s = c.transform.lossyScale;
			center = c.transform.position;
			SphereCollider sc = c as SphereCollider;
			sphere = sc != null;
			// Only the x scale sizes a sphere in this stub, while Unity scales the radius by the
			// largest of the three absolute scale components.
			if (sphere) half = Vector3.one * (sc.radius * Math.Abs(s.x));
			else half = Vector3.Scale(((BoxCollider)c).size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))) / 2;
		}

		/// <summary>
		/// How deep the two overlap (0 when apart), and the normal that points from b toward a.
		/// </summary>
		static float Overlap(Collider a, Collider b, out Vector3 normal)
		{
			Vector3 ca, ha, cb, hb;
			bool sa, sb;
			Shape(a, out ca, out ha, out sa);
			Shape(b, out cb, out hb, out sb);
			normal = (ca - cb).normalized;
			if (sa && sb) return Math.Max(0, ha.x + hb.x - (ca - cb).magnitude);
			if (sa || sb)
			{
				Vector3 cs = sa ? ca : cb, cx = sa ? cb : ca, hx = sa ? hb : ha;
				float r = sa ? ha.x : hb.x;
				Vector3 near = new Vector3(Clamp(cs.x, cx.x, hx.x), Clamp(cs.y, cx.y, hx.y), Clamp(cs.z, cx.z, hx.z));
				Vector3 d = cs - near;
				if (d.magnitude >= r) return 0;
				normal = d.magnitude > 1e-5f ? d.normalized : BoxNormal(cs - cx, hx);
				if (!sa) normal = -normal;
				return r - d.magnitude;
			}
			Vector3 gap = ca - cb, sum = ha + hb;
			float depth = Math.Min(sum.x - Math.Abs(gap.x), Math.Min(sum.y - Math.Abs(gap.y), sum.z - Math.Abs(gap.z)));
			normal = BoxNormal(gap, sum);
			return Math.Max(0, depth);
		}

		static float Clamp(float v, float center, float half) { return Math.Max(center - half, Math.Min(center + half, v)); }

		// The axis of least penetration, pointing along the offset.
		static Vector3 BoxNormal(Vector3 offset, Vector3 half)
		{
			float px = half.x - Math.Abs(offset.x), py = half.y - Math.Abs(offset.y), pz = half.z - Math.Abs(offset.z);
			if (px <= py && px <= pz) return new Vector3(offset.x < 0 ? -1 : 1, 0, 0);
			if (py <= pz) return new Vector3(0, offset.y < 0 ? -1 : 1, 0);
			return new Vector3(0, 0, offset.z < 0 ? -1 : 1);
		}

		static bool Contains(Collider c, Vector3 p)
		{
			Vector3 center, half;
			bool sphere;
			Shape(c, out center, out half, out sphere);
			Vector3 d = p - center;
			return sphere ? d.magnitude <= half.x : Math.Abs(d.x) <= half.x && Math.Abs(d.y) <= half.y && Math.Abs(d.z) <= half.z;
		}

		// Distance along the ray to the collider's surface, or -1.
		static float Cast(Collider c, Vector3 o, Vector3 dir)
		{
			Vector3 center, half;
			bool sphere;
			Shape(c, out center, out half, out sphere);
			if (sphere)
			{
				Vector3 m = o - center;
				float b = Vector3.Dot(m, dir), k = Vector3.Dot(m, m) - half.x * half.x, disc = b * b - k;
				return disc < 0 ? -1 : -b - (float)Math.Sqrt(disc);
			}
			float near = float.MinValue, far = float.MaxValue;
			float[] os = { o.x - center.x, o.y - center.y, o.z - center.z }, ds = { dir.x, dir.y, dir.z }, hs = { half.x, half.y, half.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-6f)
				{
					if (Math.Abs(os[i]) > hs[i]) return -1;
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}

		/// <summary>
		/// The nearest collider of the mask hit within the distance, skipping one that holds the
		/// origin.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			foreach (Collider c in Live())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || Contains(c, origin)) continue;
				float t = Cast(c, origin, dir);
				if (t < 0 || t > distance || hitInfo.collider != null && t >= hitInfo.distance) continue;
				hitInfo.collider = c;
				hitInfo.distance = t;
				hitInfo.point = origin + dir * t;
			}
			return hitInfo.collider != null;
		}

		/// <summary>
		/// The collider that the main camera sees first under a screen point.
		/// </summary>
		internal static Collider Pick(Vector3 screen)
		{
			Vector3 p = Camera.main.ScreenToWorldPoint(screen);
			Collider best = null;
			float front = float.MaxValue;
			foreach (Collider c in Live())
			{
				Vector3 center, half;
				bool sphere;
				Shape(c, out center, out half, out sphere);
				float dx = p.x - center.x, dy = p.y - center.y;
				bool inside = sphere ? dx * dx + dy * dy <= half.x * half.x : Math.Abs(dx) <= half.x && Math.Abs(dy) <= half.y;
				if (inside && center.z - half.z < front)
				{
					front = center.z - half.z;
					best = c;
				}
			}
			return best;
		}
	}
}
