// Stand-in for Unity's physics: colliders, CharacterController, Rigidbody, RaycastHit, Physics queries, trigger and OnMouse messages (Unity engine, not rebuilt): rays against boxes, mesh triangles and flat terrain; no simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CollisionFlags { None = 0 }

	/// <summary>A shape for rays and triggers; by default a unit cube through its transform.</summary>
	public class Collider : Component
	{
		internal static readonly List<Collider> all = new List<Collider>();
		public bool enabled = true, isTrigger;
		public virtual Bounds bounds { get { return Physics.WorldBox(transform, Vector3.zero, Vector3.one); } }
		internal virtual bool Hit(Vector3 o, Vector3 d, float max, out RaycastHit hit) { return Physics.BoxHit(this, bounds, o, d, max, out hit); }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		public override Bounds bounds { get { return Physics.WorldBox(transform, center, size); } }
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		/// <summary>
		/// Rays, overlaps and triggers use the cube enclosing the sphere (scaled by the largest
		/// axis), so a ray through a corner of that cube hits, where Unity's sphere test would
		/// miss.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = 2f * radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r));
			}
		}
	}

	public sealed class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f, height = 2f;
		/// <summary>
		/// As with the sphere, the capsule is tested as its enclosing box, rounded ends included.
		/// </summary>
		public override Bounds bounds { get { return Physics.WorldBox(transform, center, new Vector3(2f * radius, Math.Max(height, 2f * radius), 2f * radius)); } }
	}

	/// <summary>Rays hit the front faces of its mesh's triangles and report the triangle's index.</summary>
	public sealed class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		bool HasMesh { get { return sharedMesh != null && sharedMesh.vertices.Length > 0 && sharedMesh.triangles.Length > 0; } }
		public override Bounds bounds { get { return HasMesh ? Physics.WorldBox(transform, sharedMesh.bounds.center, sharedMesh.bounds.size) : base.bounds; } }

		internal override bool Hit(Vector3 o, Vector3 d, float max, out RaycastHit hit)
		{
			if (!HasMesh) return base.Hit(o, d, max, out hit);
			Bounds b = bounds;
			if (!Physics.BoxHit(this, b, o, d, max, out hit) && !b.Contains(o)) return false;
			// The ray in mesh space: the same parameter gives the same point, so it is the world distance.
			Vector3 lo = transform.InverseTransformPoint(o), ld = transform.InverseTransformPoint(o + d) - lo;
			Vector3[] v = sharedMesh.vertices;
			int[] tri = sharedMesh.triangles;
			float best = max;
			int found = -1;
			Vector3 normal = Vector3.up;
			for (int i = 0; i + 2 < tri.Length; i += 3)
			{
				Vector3 a = v[tri[i]], e1 = v[tri[i + 1]] - a, e2 = v[tri[i + 2]] - a, face = Vector3.Cross(e1, e2);
				if (Vector3.Dot(face, ld) >= 0f) continue;
				Vector3 p = Vector3.Cross(ld, e2), s = lo - a, q = Vector3.Cross(s, e1);
				float inv = 1f / Vector3.Dot(e1, p), u = Vector3.Dot(s, p) * inv, w = Vector3.Dot(ld, q) * inv, t = Vector3.Dot(e2, q) * inv;
				if (u < 0f || w < 0f || u + w > 1f || t < 0f || t > best) continue;
				best = t;
				found = i / 3;
				normal = face;
			}
			hit = new RaycastHit { point = o + d * best, distance = best, normal = (transform.rotation * normal).normalized, collider = this, triangleIndex = found };
			return found >= 0;
		}
	}

	/// <summary>The flat ground of the Terrain on the same object (none without one): its size in x and z, at the transform's height.</summary>
	public sealed class TerrainCollider : Collider
	{
		public override Bounds bounds
		{
			get
			{
				Terrain t = GetComponent<Terrain>();
				Vector3 s = t != null ? t.terrainData.size : Vector3.zero, p = transform.position;
				return new Bounds(new Vector3(p.x + s.x / 2f, p.y, p.z + s.z / 2f), new Vector3(s.x, 0f, s.z));
			}
		}
		internal override bool Hit(Vector3 o, Vector3 d, float max, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Bounds b = bounds;
			if (b.size.x == 0f) return false;
			float t = d.y == 0f ? -1f : (b.center.y - o.y) / d.y;
			Vector3 p = o + d * t;
			if (t < 0f || t > max || p.x < b.min.x || p.x > b.max.x || p.z < b.min.z || p.z > b.max.z) return false;
			hit = new RaycastHit { point = p, distance = t, normal = Vector3.up, collider = this, triangleIndex = -1 };
			return true;
		}
	}

	/// <summary>Moves its transform straight by the given motion; counts as a body for triggers.</summary>
	public sealed class CharacterController : Collider
	{
		public override Bounds bounds { get { return Physics.WorldBox(transform, Vector3.zero, new Vector3(1f, 2f, 1f)); } }
		/// <summary>
		/// Moves by the whole motion through any collider and always returns None. Unity's
		/// CharacterController stops at colliders and reports Sides, Above or Below contacts.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			return CollisionFlags.None;
		}
		/// <summary>
		/// The y speed is dropped as in Unity, but no gravity is added and the result is always
		/// true. Unity returns whether the controller is grounded.
		/// </summary>
		public bool SimpleMove(Vector3 speed)
		{
			transform.position += new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
			return true;
		}
	}

	/// <summary>Marks an object as a moving body, so its colliders raise trigger messages (nothing is simulated).</summary>
	public sealed class Rigidbody : Component { public Vector3 velocity { get; set; } }

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public int triangleIndex { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	/// <summary>Ray queries against the live enabled colliders; triggers by box overlap; layer pairs can be ignored.</summary>
	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static GameObject hover, pressed;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			List<RaycastHit> hits = Hits(origin, direction, maxDistance, layerMask);
			foreach (RaycastHit h in hits) if (hitInfo.collider == null || h.distance < hitInfo.distance) hitInfo = h;
			return hits.Count > 0;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Hits(origin, direction, maxDistance, layerMask).ToArray();
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}
		// Colliders whose box comes within radius of the point.
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Collider.all.FindAll(c =>
			{
				if (!Live(c)) return false;
				Bounds b = c.bounds;
				Vector3 n = new Vector3(Math.Max(b.min.x, Math.Min(position.x, b.max.x)), Math.Max(b.min.y, Math.Min(position.y, b.max.y)), Math.Max(b.min.z, Math.Min(position.z, b.max.z)));
				return (n - position).sqrMagnitude <= radius * radius;
			}).ToArray();
		}
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if (ignore) ignored.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
			else ignored.Remove((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
		}

		static bool Live(Collider c) { return !c.destroyed && c.enabled && c.go.activeInHierarchy; }

		static List<RaycastHit> Hits(Vector3 o, Vector3 d, float max, int mask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			d = d.normalized;
			if (d.sqrMagnitude == 0f) return hits;
			foreach (Collider c in Collider.all)
			{
				RaycastHit h;
				if (Live(c) && (mask & 1 << c.go.layer) != 0 && c.Hit(o, d, max, out h)) hits.Add(h);
			}
			return hits;
		}

		static float At(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		// Slab test; a ray that starts inside the box does not hit it, as in Unity.
		internal static bool BoxHit(Collider c, Bounds b, Vector3 o, Vector3 d, float max, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float t0 = 0f, t1 = max;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				float oi = At(o, i), di = At(d, i), lo = At(b.min, i), hi = At(b.max, i);
				if (di == 0f)
				{
					if (oi < lo || oi > hi) return false;
					continue;
				}
				float a = (lo - oi) / di, e = (hi - oi) / di;
				if (a > e) { float s = a; a = e; e = s; }
				if (a > t0) { t0 = a; axis = i; }
				if (e < t1) t1 = e;
				if (t0 > t1) return false;
			}
			if (axis < 0) return false;
			float n = At(d, axis) > 0f ? -1f : 1f;
			hit = new RaycastHit { point = o + d * t0, distance = t0, normal = new Vector3(axis == 0 ? n : 0f, axis == 1 ? n : 0f, axis == 2 ? n : 0f), collider = c, triangleIndex = -1 };
			return true;
		}

		// The axis-aligned box around a local box (center, size) placed by the transform.
		internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 s = Vector3.Scale(t.lossyScale, size) * 0.5f;
			Quaternion r = t.rotation;
			Vector3 x = r * new Vector3(s.x, 0f, 0f), y = r * new Vector3(0f, s.y, 0f), z = r * new Vector3(0f, 0f, s.z);
			Vector3 e = new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
			return new Bounds(t.TransformPoint(center), e * 2f);
		}

		static bool Body(Collider c) { return c is CharacterController || c.GetComponent<Rigidbody>() != null || c.GetComponent<CharacterController>() != null; }

		// OnTriggerEnter/Exit to both objects when a trigger and another collider start or stop overlapping; one needs a body.
		internal static void Triggers()
		{
			List<Collider> cs = Collider.all.FindAll(Live);
			List<Bounds> bs = cs.ConvertAll(c => c.bounds);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cs.Count; i++)
			{
				if (!cs[i].isTrigger) continue;
				for (int j = 0; j < cs.Count; j++)
				{
					Collider a = cs[i], b = cs[j];
					if (i == j || a.go == b.go || !Body(a) && !Body(b) || ignored.Contains((Math.Min(a.go.layer, b.go.layer), Math.Max(a.go.layer, b.go.layer)))) continue;
					if (bs[i].Intersects(bs[j])) now.Add(a.id < b.id ? (a, b) : (b, a));
				}
			}
			// Only enter and exit are raised. Pairs that keep overlapping get no OnTriggerStay,
			// which Unity sends each physics step.
			foreach ((Collider a, Collider b) in now)
			{
				if (touching.Contains((a, b))) continue;
				Engine.Send(a.go, "OnTriggerEnter", b);
				Engine.Send(b.go, "OnTriggerEnter", a);
			}
			foreach ((Collider a, Collider b) in touching)
			{
				if (now.Contains((a, b)) || !Live(a) || !Live(b)) continue;
				Engine.Send(a.go, "OnTriggerExit", b);
				Engine.Send(b.go, "OnTriggerExit", a);
			}
			touching = now;
		}

		// OnMouseEnter/Over/Exit/Down/Up for the object under Input.mousePosition, seen through Camera.main.
		internal static void MouseEvents()
		{
			Camera cam = Camera.main;
			RaycastHit h;
			GameObject over = cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out h) ? h.collider.gameObject : null;
			if (over != hover)
			{
				if (hover) Engine.Send(hover, "OnMouseExit", null);
				if (over != null) Engine.Send(over, "OnMouseEnter", null);
				hover = over;
			}
			if (over != null) Engine.Send(over, "OnMouseOver", null);
			// Only enter, over, exit, down and up are sent. Unity also sends OnMouseDrag while the
			// button is held and OnMouseUpAsButton on release over the same object; this stub
			// sends neither.
			if (over != null && Input.GetMouseButtonDown(0))
			{
				pressed = over;
				Engine.Send(over, "OnMouseDown", null);
			}
			if (Input.GetMouseButtonUp(0) && pressed)
			{
				Engine.Send(pressed, "OnMouseUp", null);
				pressed = null;
			}
		}
	}
}
