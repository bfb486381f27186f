// Stand-in for UnityEngine.ParticleSystem: point particles fly straight along the system's forward and die on colliders.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct ParticleCollisionEvent
	{
		internal Vector3 m_Intersection, m_Velocity;
		public Vector3 intersection => m_Intersection;
		public Vector3 velocity => m_Velocity;
	}

	public class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public float constant;
			public MinMaxCurve(float constant) { this.constant = constant; }
			public float Evaluate(float time) => constant;
			public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
		}

		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public MinMaxCurve startSpeed { get => ps.m_StartSpeed; set => ps.m_StartSpeed = value.constant; }
			public float duration { get => ps.m_Duration; set => ps.m_Duration = value; }
			public bool loop { get => ps.m_Loop; set => ps.m_Loop = value; }
			public bool playOnAwake { get => ps.m_PlayOnAwake; set => ps.m_PlayOnAwake = value; }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem ps;
			internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
			public float rateOverTimeMultiplier { get => ps.m_Rate; set => ps.m_Rate = value; }
		}

		class Particle { public Vector3 pos, vel; public float age; }

		[SerializeField] float m_StartSpeed = 5f, m_StartLifetime = 5f, m_Duration = 5f, m_Rate = 10f;
		[SerializeField] bool m_Loop = true, m_PlayOnAwake = true, m_EmissionEnabled = true;
		[SerializeField] Color m_StartColor = Color.white;
		[System.NonSerialized] readonly List<Particle> particles = new List<Particle>();
		[System.NonSerialized] readonly Dictionary<GameObject, List<ParticleCollisionEvent>> events = new Dictionary<GameObject, List<ParticleCollisionEvent>>();
		[System.NonSerialized] bool playing, paused, awoken;
		[System.NonSerialized] float time, toEmit;

		public MainModule main => new MainModule(this);
		public EmissionModule emission => new EmissionModule(this);
		public Color startColor { get => m_StartColor; set => m_StartColor = value; }
		public bool isPlaying => playing;
		public int particleCount => particles.Count;

		public void Play() { awoken = true; if (!playing && !paused) { time = 0f; toEmit = 0f; } playing = true; paused = false; }
		public void Pause() { awoken = true; if (playing) { playing = false; paused = true; } }
		/// <summary>Stops emitting; particles already out live on.</summary>
		public void Stop() { awoken = true; playing = paused = false; }
		public void Emit(int count) { for (int i = 0; i < count; i++) Spawn(); }

		public int GetSafeCollisionEventSize() { int n = 0; foreach (var l in events.Values) n = Mathf.Max(n, l.Count); return n; }
		/// <summary>This system's collisions with other during the last physics step; fills the array as far as it goes.</summary>
		public int GetCollisionEvents(GameObject other, ParticleCollisionEvent[] into)
		{
			if (other == null || !events.TryGetValue(other, out var l)) return 0;
			int n = Mathf.Min(l.Count, into.Length);
			l.CopyTo(0, into, 0, n);
			return n;
		}

		internal override void OnAttached() => PhysicsWorld.particleSystems.Add(this);
		internal override void OnDetached() => PhysicsWorld.particleSystems.Remove(this);

		void Spawn() => particles.Add(new Particle { pos = transform.position, vel = transform.forward * m_StartSpeed });

		internal void Simulate(float dt)
		{
			// Play on awake starts only at the first physics step, so isPlaying reads false until
			// then, whereas Unity starts the system as soon as the object wakes.
			if (!awoken) { awoken = true; if (m_PlayOnAwake) Play(); }
			events.Clear();
			if (paused) return;
			if (playing)
			{
				time += dt;
				if (m_EmissionEnabled) { toEmit += m_Rate * dt; for (; toEmit >= 1f; toEmit -= 1f) Spawn(); }
				if (!m_Loop && time >= m_Duration) playing = false;
			}
			if (particles.Count == 0) return;
			// Particles here always collide with every enabled non-trigger 3D collider under
			// another root, and they die at the first hit. In Unity, particles collide only when
			// the collision module is enabled, and by default a hit particle bounces and lives on.
			var targets = PhysicsWorld.Live3D().FindAll(c => !c.isTrigger && c.transform.root != transform.root);
			var hitGOs = new List<GameObject>();
			for (int i = particles.Count - 1; i >= 0; i--)
			{
				var p = particles[i];
				p.age += dt;
				float step = p.vel.magnitude * dt;
				Vector3 dir = p.vel.normalized;
				Collider best = null; float bestT = float.MaxValue;
				foreach (var c in targets)
					if (c.GetShape().Ray(p.pos, dir, out float t, out _, out _) && t <= step && t < bestT) { best = c; bestT = t; }
				if (best != null)
				{
					var go = best.gameObject;
					if (!events.TryGetValue(go, out var l)) { events[go] = l = new List<ParticleCollisionEvent>(); hitGOs.Add(go); }
					l.Add(new ParticleCollisionEvent { m_Intersection = p.pos + dir * bestT, m_Velocity = p.vel });
					particles.RemoveAt(i);
					continue;
				}
				p.pos += p.vel * dt;
				if (p.age >= m_StartLifetime) particles.RemoveAt(i);
			}
			// As Unity: the system's scripts and the struck object's scripts both hear of it.
			foreach (var go in hitGOs)
			{
				gameObject.Message("OnParticleCollision", go);
				if (go != null && go != gameObject) go.Message("OnParticleCollision", gameObject);
			}
		}
	}
}
