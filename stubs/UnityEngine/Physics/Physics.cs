// Stand-in for UnityEngine physics queries: Ray, RaycastHit(2D), Physics, Physics2D, LayerMask.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
		public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;
	}

	public struct RaycastHit2D
	{
		public Vector2 point, normal;
		public float distance;
		public Collider2D collider;
		public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
		public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2), AllLayers = ~0;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
			=> Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var all = Cast(origin, direction, 0f, maxDistance, layerMask, false);
			hit = all.Count > 0 ? all[0] : default;
			return all.Count > 0;
		}

		/// <summary>A sphere swept along the ray; colliders it starts in are hit at distance 0.</summary>
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
			=> Cast(origin, direction, radius, maxDistance, layerMask, true).ToArray();

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			var s = new Shape { sphere = true, c = position, r = radius };
			var res = new List<Collider>();
			foreach (var c in PhysicsWorld.Live3D())
				if (((1 << c.gameObject.layer) & layerMask) != 0 && Shape.Overlap(s, c.GetShape(), out _, out _)) res.Add(c);
			return res.ToArray();
		}

		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) => PhysicsWorld.Ignore(a, b, ignore);

		static List<RaycastHit> Cast(Vector3 o, Vector3 dir, float radius, float max, int mask, bool keepInside)
		{
			var res = new List<RaycastHit>();
			dir = dir.normalized;
			if (dir == Vector3.zero) return res;
			foreach (var c in PhysicsWorld.Live3D())
			{
				if (((1 << c.gameObject.layer) & mask) == 0) continue;
				// A sphere sweep is a ray against the box grown by the radius, which gives square
				// corners where Unity's sweep rounds them. A sweep passing close to a box edge or
				// corner can therefore report a hit that Unity would miss.
				if (!c.GetShape().Inflate(radius).Ray(o, dir, out float t, out Vector3 n, out bool inside) || t > max) continue;
				if (inside && !keepInside) continue;
				res.Add(new RaycastHit { collider = c, distance = t, normal = n, point = inside ? Vector3.zero : o + dir * t - n * radius });
			}
			res.Sort((a, b) => a.distance.CompareTo(b.distance));
			return res;
		}
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = Physics.DefaultRaycastLayers)
		{
			var all = RaycastAll(origin, direction, distance, layerMask);
			return all.Length > 0 ? all[0] : default;
		}

		/// <summary>A ray that starts inside a collider hits it at distance 0 (as queriesStartInColliders).</summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = Physics.DefaultRaycastLayers)
		{
			var res = new List<RaycastHit2D>();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return res.ToArray();
			foreach (var c in PhysicsWorld.Live2D())
			{
				if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
				if (!c.GetShape().Ray(origin, dir, out float t, out Vector3 n, out _) || t > distance) continue;
				res.Add(new RaycastHit2D { collider = c, distance = t, normal = n, point = origin + (Vector2)dir * t });
			}
			res.Sort((a, b) => a.distance.CompareTo(b.distance));
			return res.ToArray();
		}
	}

	public struct LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		static readonly Dictionary<string, int> added = new Dictionary<string, int>();

		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };

		/// <summary>Built-in names keep their index; any other name gets the next free index from 8 on first use.</summary>
		public static int NameToLayer(string name)
		{
			// Unity returns -1 for any name that is not set up in the project's layers. This stub
			// defines the name instead, so the first 24 new names get indices 8 to 31, and only
			// the 25th gets -1.
			int i = System.Array.IndexOf(builtIn, name);
			if (i >= 0) return i;
			if (name == null) return -1;
			if (!added.TryGetValue(name, out i)) { i = 8 + added.Count; if (i > 31) return -1; added[name] = i; }
			return i;
		}

		public static int GetMask(params string[] names)
		{
			int m = 0;
			foreach (var n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
			return m;
		}

		internal static void ResetNames() => added.Clear();
	}
}
