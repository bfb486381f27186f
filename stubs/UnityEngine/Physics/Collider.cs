// Stand-in for UnityEngine colliders and collision info: sphere, axis-aligned box (3D) and box (2D) shapes.
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] bool m_IsTrigger;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		internal abstract Shape GetShape();
		internal override void OnAttached() => PhysicsWorld.colliders.Add(this);
		internal override void OnDetached() => PhysicsWorld.colliders.Remove(this);
		internal static Vector3 AbsScale(Transform t) { var s = t.lossyScale; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
	}

	public class SphereCollider : Collider
	{
		[SerializeField] float m_Radius = 0.5f;
		[SerializeField] Vector3 m_Center;
		public float radius { get => m_Radius; set => m_Radius = value; }
		internal override Shape GetShape()
		{
			var s = AbsScale(transform);
			return new Shape { sphere = true, c = transform.TransformPoint(m_Center), r = m_Radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z)) };
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Size = Vector3.one;
		[SerializeField] Vector3 m_Center;
		public Vector3 size { get => m_Size; set => m_Size = value; }
		public Vector3 center { get => m_Center; set => m_Center = value; }
		internal override Shape GetShape() => new Shape { c = transform.TransformPoint(m_Center), h = Vector3.Scale(m_Size, AbsScale(transform)) * 0.5f };
	}

	public abstract class Collider2D : Behaviour
	{
		[SerializeField] bool m_IsTrigger;
		public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
		internal abstract Shape GetShape();
		internal override void OnAttached() => PhysicsWorld.colliders2D.Add(this);
		internal override void OnDetached() => PhysicsWorld.colliders2D.Remove(this);
	}

	public class BoxCollider2D : Collider2D
	{
		[SerializeField] Vector2 m_Size = Vector2.one;
		[SerializeField] Vector2 m_Offset;
		public Vector2 size { get => m_Size; set => m_Size = value; }
		// 2D boxes live in the z = 0 plane and reach far along z, so the 3D tests serve for them too.
		internal override Shape GetShape()
		{
			var s = Collider.AbsScale(transform);
			Vector3 c = transform.position + (Vector3)Vector2.Scale(m_Offset, transform.lossyScale);
			return new Shape { c = new Vector3(c.x, c.y, 0f), h = new Vector3(m_Size.x * s.x * 0.5f, m_Size.y * s.y * 0.5f, 1e6f) };
		}
	}

	public class Collision
	{
		public Collider collider { get; }
		public Rigidbody rigidbody { get; }
		public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
		public GameObject gameObject => transform.gameObject;
		internal Collision(Collider other, Rigidbody body) { collider = other; rigidbody = body; }
	}

	public class Collision2D
	{
		public Collider2D collider { get; }
		public Rigidbody2D rigidbody { get; }
		internal Collision2D(Collider2D other, Rigidbody2D body) { collider = other; rigidbody = body; }
	}

	// A world-space shape: a sphere (c, r) or an axis-aligned box (c, half extents h).
	internal struct Shape
	{
		public bool sphere; public Vector3 c, h; public float r;

		public Shape Inflate(float d) => sphere ? new Shape { sphere = true, c = c, r = r + d } : new Shape { c = c, h = h + Vector3.one * d };

		// True when a and b overlap (or are within slop of it); n is the way a must move to get out of b, by depth.
		public static bool Overlap(Shape a, Shape b, out Vector3 n, out float depth, float slop = 0f)
		{
			if (a.sphere && b.sphere)
			{
				Vector3 d = a.c - b.c; float dist = d.magnitude;
				n = dist > 1e-6f ? d / dist : Vector3.up; depth = a.r + b.r - dist;
				return depth > -slop;
			}
			if (a.sphere) { BoxSphere(b, a.c, a.r, out n, out depth); return depth > -slop; }
			if (b.sphere) { BoxSphere(a, b.c, b.r, out n, out depth); n = -n; return depth > -slop; }
			Vector3 dc = a.c - b.c; depth = float.MaxValue; n = Vector3.up;
			for (int i = 0; i < 3; i++)
			{
				float o = a.h[i] + b.h[i] - Mathf.Abs(dc[i]);
				if (o < depth) { depth = o; n = Vector3.zero; n[i] = dc[i] >= 0f ? 1f : -1f; }
			}
			return depth > -slop;
		}

		// n points from the box towards the sphere's centre.
		static void BoxSphere(Shape box, Vector3 c, float r, out Vector3 n, out float depth)
		{
			Vector3 p = Vector3.Max(box.c - box.h, Vector3.Min(box.c + box.h, c)), d = c - p;
			float dist = d.magnitude;
			if (dist > 1e-6f) { n = d / dist; depth = r - dist; return; }
			Vector3 l = c - box.c; depth = float.MaxValue; n = Vector3.up;
			for (int i = 0; i < 3; i++)
			{
				float f = box.h[i] - Mathf.Abs(l[i]);
				if (f < depth) { depth = f; n = Vector3.zero; n[i] = l[i] >= 0f ? 1f : -1f; }
			}
			depth += r;
		}

		public bool Contains(Vector3 p)
		{
			if (sphere) return (p - c).sqrMagnitude <= r * r;
			Vector3 d = p - c;
			return Mathf.Abs(d.x) <= h.x && Mathf.Abs(d.y) <= h.y && Mathf.Abs(d.z) <= h.z;
		}

		// Ray (o, unit dir) against the shape: distance t to the entry and the surface normal there.
		// A ray that starts inside gets inside = true, t = 0 and n = -dir.
		public bool Ray(Vector3 o, Vector3 dir, out float t, out Vector3 n, out bool inside)
		{
			t = 0f; n = -dir; inside = Contains(o);
			if (inside) return true;
			if (sphere)
			{
				Vector3 m = o - c; float b = Vector3.Dot(m, dir), disc = b * b - (Vector3.Dot(m, m) - r * r);
				if (b > 0f || disc < 0f) return false;
				t = -b - Mathf.Sqrt(disc); n = (o + dir * t - c).normalized;
				return true;
			}
			float tmin = float.MinValue, tmax = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float lo = c[i] - h[i], hi = c[i] + h[i];
				if (Mathf.Abs(dir[i]) < 1e-9f) { if (o[i] < lo || o[i] > hi) return false; continue; }
				float t1 = (lo - o[i]) / dir[i], t2 = (hi - o[i]) / dir[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) { tmin = t1; n = Vector3.zero; n[i] = dir[i] > 0f ? -1f : 1f; }
				if (t2 < tmax) tmax = t2;
			}
			if (tmin > tmax || tmin < 0f) return false;
			t = tmin;
			return true;
		}
	}
}
