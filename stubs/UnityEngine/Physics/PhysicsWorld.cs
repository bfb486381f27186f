// Stand-in for the Unity physics engine's step: bodies, joints, contacts and their messages, particles.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class PhysicsWorld
	{
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Collider2D> colliders2D = new List<Collider2D>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		internal static readonly List<Rigidbody2D> bodies2D = new List<Rigidbody2D>();
		internal static readonly List<ConfigurableJoint> joints = new List<ConfigurableJoint>();
		internal static readonly List<ParticleSystem> particleSystems = new List<ParticleSystem>();
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		// Pairs touching after the last step, with their colliders and whether they met as triggers.
		static Dictionary<(int, int), (Component a, Component b, bool trigger)> touching = new Dictionary<(int, int), (Component, Component, bool)>();

		// Shapes this close still count as touching (Unity's default contactOffset), so resting contacts last.
		const float ContactOffset = 0.01f;

		static (int, int) Key(Object a, Object b) { int x = a.GetInstanceID(), y = b.GetInstanceID(); return x < y ? (x, y) : (y, x); }
		internal static void Ignore(Collider a, Collider b, bool on) { if (on) ignored.Add(Key(a, b)); else ignored.Remove(Key(a, b)); }

		static bool Live(Component c) => c != null && c.gameObject.activeInHierarchy;
		internal static List<Collider> Live3D() => colliders.FindAll(c => Live(c) && c.enabled);
		internal static List<Collider2D> Live2D() => colliders2D.FindAll(c => Live(c) && c.enabled && (c.attachedRigidbody == null || c.attachedRigidbody.simulated));

		internal static void Reset()
		{
			colliders.Clear(); colliders2D.Clear(); bodies.Clear(); bodies2D.Clear(); joints.Clear(); particleSystems.Clear();
			ignored.Clear(); touching.Clear(); LayerMask.ResetNames();
			Physics.gravity = new Vector3(0f, -9.81f, 0f); Physics2D.gravity = new Vector2(0f, -9.81f);
		}

		internal static void Step(float dt)
		{
			if (dt <= 0f) return;
			foreach (var b in bodies.ToArray()) if (Live(b)) b.Integrate(dt);
			foreach (var b in bodies2D.ToArray()) if (Live(b)) b.Integrate(dt);
			foreach (var j in joints.ToArray()) if (Live(j)) j.Solve();

			// Contacts: one list of entries for both worlds (2D shapes are boxes in the z = 0 plane).
			var e = new List<Entry>();
			foreach (var c in Live3D()) e.Add(new Entry(c, c.attachedRigidbody, c.isTrigger, c.GetShape()));
			int n3 = e.Count;
			foreach (var c in Live2D()) e.Add(new Entry(c, c.attachedRigidbody, c.isTrigger, c.GetShape()));
			var now = new Dictionary<(int, int), (Component, Component, bool)>();
			var enter = new List<(Entry, Entry, bool)>();
			for (int i = 0; i < e.Count; i++)
				for (int j = i + 1; j < (i < n3 ? n3 : e.Count); j++)
				{
					Entry a = e[i], b = e[j];
					if (a.body == b.body) continue; // same body, or both static
					var k = Key(a.col, b.col);
					if (ignored.Contains(k) || !Shape.Overlap(a.shape, b.shape, out Vector3 nrm, out float depth, ContactOffset)) continue;
					bool trig = a.trigger || b.trigger;
					now[k] = (a.col, b.col, trig);
					if (!touching.ContainsKey(k)) enter.Add((a, b, trig));
					if (!trig && depth > 0f) Separate(a, b, nrm, depth);
				}
			var ended = new List<(Component a, Component b, bool trigger)>();
			foreach (var kv in touching)
				if (!now.ContainsKey(kv.Key) && Valid(kv.Value.a) && Valid(kv.Value.b)) ended.Add(kv.Value);
			touching = now;
			foreach (var (a, b, trig) in enter) { Tell(a, b, trig, "Enter"); Tell(b, a, trig, "Enter"); }
			foreach (var (a, b, trig) in ended) { Tell(new Entry(a), new Entry(b), trig, "Exit"); Tell(new Entry(b), new Entry(a), trig, "Exit"); }
			foreach (var b in bodies) if (b != null) b.CheckSleep();

			foreach (var p in particleSystems.ToArray()) if (Live(p)) p.Simulate(dt);
		}

		// An ended pair reports Exit only when both colliders still take part (not destroyed, disabled or deactivated).
		static bool Valid(Component c) => Live(c) && (c is Collider c3 ? c3.enabled : ((Collider2D)c).enabled);

		class Entry
		{
			public Component col, body; public bool trigger; public Shape shape;
			public Entry(Component col, Component body, bool trigger, Shape shape) { this.col = col; this.body = body; this.trigger = trigger; this.shape = shape; }
			public Entry(Component col) { this.col = col; body = col is Collider c ? c.attachedRigidbody : ((Collider2D)col).attachedRigidbody; }
			public bool Dynamic => body is Rigidbody r ? r.Dynamic : body is Rigidbody2D r2 && r2.Dynamic;
			public float Mass => body is Rigidbody r ? r.mass : ((Rigidbody2D)body).mass;
			public Vector3 V
			{
				get => body is Rigidbody r ? r.velocity : body is Rigidbody2D r2 ? (Vector3)r2.velocity : Vector3.zero;
				set { if (body is Rigidbody r) r.SetV(value); else ((Rigidbody2D)body).velocity = value; }
			}
		}

		// Pushes dynamic bodies out along the separation (shared by inverse mass between two dynamic ones)
		// and removes the velocity with which they approach each other; no bounce.
		static void Separate(Entry a, Entry b, Vector3 n, float depth)
		{
			bool da = a.Dynamic, db = b.Dynamic;
			if (!da && !db) return;
			float ia = da ? 1f / a.Mass : 0f, ib = db ? 1f / b.Mass : 0f, sa = ia / (ia + ib), sb = ib / (ia + ib);
			if (da) a.body.transform.position += n * depth * sa;
			if (db) b.body.transform.position -= n * depth * sb;
			Vector3 va = a.V, vb = b.V;
			float closing = Vector3.Dot(va - vb, n); // < 0: a moves into b
			if (closing >= 0f) return;
			if (da) a.V = va - n * closing * sa;
			if (db) b.V = vb + n * closing * sb;
		}

		// Sends self's side of a pair: to self's GameObject and to its body's GameObject when that is another one.
		static void Tell(Entry self, Entry other, bool trigger, string phase)
		{
			bool is2D = self.col is Collider2D;
			string msg = (trigger ? "OnTrigger" : "OnCollision") + phase + (is2D ? "2D" : "");
			object arg;
			if (trigger) arg = other.col;
			else if (is2D) arg = new Collision2D((Collider2D)other.col, other.body as Rigidbody2D);
			else arg = new Collision((Collider)other.col, other.body as Rigidbody);
			var go = self.col.gameObject;
			go.Message(msg, arg);
			if (self.body != null && self.body.gameObject != go) self.body.gameObject.Message(msg, arg);
		}
	}
}
