// Stand-in for the Unity engine (UnityEngine): 2D colliders with their world shape taken from the
// transform, the ray, cast and overlap queries the scripts make, and trigger messages between
// overlapping colliders. No dynamics. Not Unity: written from the scripts' calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Fakes Unity's 2D physics queries over the active colliders, each reduced to a world-space
	/// convex polygon taken from its transform. It provides rays, stepped shape casts and overlap
	/// tests, plus a per-frame pass that sends trigger enter, stay and exit messages based on a
	/// stored set of pairs. A 3D ray test against box colliders is included as well.
	/// </summary>
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform => collider == null ? null : collider.transform;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Transform transform => collider == null ? null : collider.transform;
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public class Collider : Behaviour { }

	/// <summary>A 3D box, axis-aligned in world space.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic { get; set; }
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

		/// <summary>The collider's outline in world x/y, a convex polygon.</summary>
		internal abstract Vector2[] Shape();

		public Bounds bounds
		{
			get
			{
				Vector2[] s = Shape();
				float minX = s.Min(p => p.x), maxX = s.Max(p => p.x), minY = s.Min(p => p.y), maxY = s.Max(p => p.y);
				return new Bounds(new Vector3((minX + maxX) / 2, (minY + maxY) / 2, transform.position.z), new Vector3(maxX - minX, maxY - minY, 0));
			}
		}

		public bool OverlapPoint(Vector2 p) => Geometry.Contains(Shape(), p);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		public Vector2 offset { get; set; }

		internal override Vector2[] Shape()
		{
			Vector2 h = size * 0.5f;
			return new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }
				.Select(c => (Vector2)transform.TransformPoint(offset + c)).ToArray();
		}
	}

	static class Geometry
	{
		static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

		public static bool Contains(Vector2[] poly, Vector2 p)
		{
			int sign = 0;
			for (int i = 0; i < poly.Length; i++)
			{
				float c = Cross(poly[(i + 1) % poly.Length] - poly[i], p - poly[i]);
				if (Math.Abs(c) < 1e-7f) continue;
				int s = Math.Sign(c);
				if (sign != 0 && s != sign) return false;
				sign = s;
			}
			// No edge decided: a shape with no area, which contains no point.
			return sign != 0;
		}

		/// <summary>Distance along the ray to the polygon (0 from inside), or null when it is missed.</summary>
		public static float? Ray(Vector2[] poly, Vector2 origin, Vector2 dir)
		{
			if (Contains(poly, origin)) return 0f;
			float? best = null;
			for (int i = 0; i < poly.Length; i++)
			{
				Vector2 a = poly[i], e = poly[(i + 1) % poly.Length] - a;
				float den = Cross(dir, e);
				if (Math.Abs(den) < 1e-9f) continue;
				float t = Cross(a - origin, e) / den, u = Cross(a - origin, dir) / den;
				if (t >= 0 && u >= 0 && u <= 1 && (best == null || t < best)) best = t;
			}
			return best;
		}

		public static bool Overlap(Vector2[] a, Vector2[] b)
		{
			foreach (Vector2[] poly in new[] { a, b })
				for (int i = 0; i < poly.Length; i++)
				{
					Vector2 e = poly[(i + 1) % poly.Length] - poly[i], n = new Vector2(-e.y, e.x);
					float aMin = a.Min(p => Vector2.Dot(p, n)), aMax = a.Max(p => Vector2.Dot(p, n));
					float bMin = b.Min(p => Vector2.Dot(p, n)), bMax = b.Max(p => Vector2.Dot(p, n));
					if (aMax < bMin || bMax < aMin) return false;
				}
			return true;
		}

		public static bool OverlapCircle(Vector2[] poly, Vector2 c, float r)
		{
			if (Contains(poly, c)) return true;
			for (int i = 0; i < poly.Length; i++)
			{
				Vector2 a = poly[i], e = poly[(i + 1) % poly.Length] - a;
				float t = Mathf.Clamp01(Vector2.Dot(c - a, e) / Math.Max(e.sqrMagnitude, 1e-9f));
				if (Vector2.Distance(a + e * t, c) <= r) return true;
			}
			return false;
		}

		public static Vector2[] Box(Vector2 center, Vector2 size, float angle)
		{
			Quaternion q = Quaternion.Euler(0, 0, angle);
			Vector2 h = size * 0.5f;
			return new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }
				.Select(p => center + (Vector2)(q * p)).ToArray();
		}
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		static readonly HashSet<(Collider2D, Collider2D)> s_Contacts = new HashSet<(Collider2D, Collider2D)>();

		static IEnumerable<Collider2D> Colliders(int layerMask) => Engine.Active<Collider2D>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0);

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
			=> RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			if (direction.sqrMagnitude < 1e-12f) return Cast(origin, direction, 0f, layerMask, (s, p) => Geometry.Contains(s, p));
			Vector2 dir = direction.normalized;
			var hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Colliders(layerMask))
			{
				float? t = Geometry.Ray(c.Shape(), origin, dir);
				if (t != null && t <= distance) hits.Add(new RaycastHit2D { collider = c, distance = t.Value, point = origin + dir * t.Value });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		/// <summary>
		/// A 3D ray against the 2D colliders, each taken in the plane of its transform's z. A collider
		/// the ray starts in (in its plane, distance 0) is not hit: the scripts cast along +z from
		/// their own object to find what lies behind it.
		/// </summary>
		public static RaycastHit2D GetRayIntersection(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
			=> GetRayIntersectionAll(ray, distance, layerMask).FirstOrDefault();

		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit2D>();
			if (Math.Abs(ray.direction.z) < 1e-6f) return hits.ToArray();
			foreach (Collider2D c in Colliders(layerMask))
			{
				float t = (c.transform.position.z - ray.origin.z) / ray.direction.z;
				Vector3 p = ray.origin + ray.direction * t;
				if (t > 0 && t <= distance && c.OverlapPoint(p)) hits.Add(new RaycastHit2D { collider = c, distance = t, point = p });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
			=> Cast(origin, direction, distance, layerMask, (s, p) => Geometry.OverlapCircle(s, p, radius));

		public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
			=> Cast(origin, direction, distance, layerMask, (s, p) => Geometry.Overlap(s, Geometry.Box(p, size, angle)));

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
			=> Colliders(layerMask).Where(c => Geometry.OverlapCircle(c.Shape(), point, radius)).ToArray();

		// A shape moved along the direction in small steps; each collider is hit where it first overlaps.
		static RaycastHit2D[] Cast(Vector2 origin, Vector2 direction, float distance, int layerMask, Func<Vector2[], Vector2, bool> overlaps)
		{
			Vector2 dir = direction.normalized;
			// A cast moves forward in steps of 0.05, up to at most 1000 units, so hit distances
			// come in multiples of 0.05 and a collider thinner than one step can be passed over.
			// Unity sweeps the shape continuously instead. The point reported here is the shape's
			// centre at the hit, whereas Unity reports the contact point.
			float step = 0.05f, reach = dir == Vector2.zero ? 0f : Math.Min(distance, 1000f);
			var hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Colliders(layerMask))
			{
				Vector2[] shape = c.Shape();
				for (float t = 0f; t <= reach + 1e-6f; t += step)
				{
					Vector2 p = origin + dir * t;
					if (!overlaps(shape, p)) continue;
					hits.Add(new RaycastHit2D { collider = c, distance = t, point = p });
					break;
				}
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		/// <summary>Each frame: enter, stay and exit messages between overlapping colliders where one is a trigger and one side has a Rigidbody2D.</summary>
		internal static void UpdateTriggers()
		{
			var colliders = Engine.Active<Collider2D>().ToList();
			var shapes = colliders.Select(c => c.Shape()).ToList();
			var bodies = colliders.Select(c => c.attachedRigidbody).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D ra = bodies[i], rb = bodies[j];
					if (!(a.isTrigger || b.isTrigger) || (ra == null && rb == null) || (ra != null && ra == rb)) continue;
					if (!Geometry.Overlap(shapes[i], shapes[j])) continue;
					now.Add((a, b));
				}
			foreach (var pair in s_Contacts.Where(p => !now.Contains(p)).ToList()) Notify(pair, "OnTriggerExit2D");
			foreach (var pair in now) Notify(pair, s_Contacts.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			s_Contacts.Clear();
			s_Contacts.UnionWith(now);
		}

		// A pair with a destroyed side goes quietly, as the destroyed collider's scripts are gone.
		static void Notify((Collider2D a, Collider2D b) pair, string message)
		{
			if (!pair.a || !pair.b) return;
			pair.a.SendMessage(message, pair.b);
			pair.b.SendMessage(message, pair.a);
		}
	}

	public static class Physics
	{
		/// <summary>A ray against the enabled 3D box colliders; nothing is hit where there are none.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default(RaycastHit);
			float best = maxDistance;
			foreach (BoxCollider box in Engine.Active<BoxCollider>())
			{
				// This box ignores its transform's rotation, whereas Unity's BoxCollider turns
				// with the transform.
				Vector3 c = box.transform.TransformPoint(box.center), h = Vector3.Scale(box.size, box.transform.lossyScale) * 0.5f;
				// near starts at 0, so a ray that starts inside a box hits it at distance 0.
				// Unity's Physics.Raycast does not detect a collider that contains the ray's
				// origin.
				float near = 0f, far = maxDistance;
				for (int i = 0; i < 3; i++)
				{
					float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
					float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
					float lo = (i == 0 ? c.x : i == 1 ? c.y : c.z) - Math.Abs(i == 0 ? h.x : i == 1 ? h.y : h.z);
					float hi = lo + 2 * Math.Abs(i == 0 ? h.x : i == 1 ? h.y : h.z);
					if (Math.Abs(d) < 1e-9f)
					{
						if (o < lo || o > hi) far = -1f;
						continue;
					}
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near <= best)
				{
					best = near;
					hit.collider = box;
				}
			}
			return hit.collider != null;
		}
	}
}
