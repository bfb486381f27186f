// Stand-in for UnityEngine rigid bodies and joints: Rigidbody, Rigidbody2D, ConfigurableJoint, Cloth (data only).
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1 }
	public enum ForceMode2D { Force = 0 }

	public class Rigidbody : Component
	{
		[SerializeField] float m_Mass = 1f, m_Drag, m_AngularDrag = 0.05f, m_SleepVelocity = 0.14f;
		[SerializeField] bool m_UseGravity = true, m_IsKinematic;
		[System.NonSerialized] Vector3 v, w, force, torque, dv, dw;
		[System.NonSerialized] int still;
		[System.NonSerialized] bool sleeping;
		[System.NonSerialized] Vector3 sleepPosition;

		public float mass { get => m_Mass; set => m_Mass = Mathf.Max(1e-7f, value); }
		public float drag { get => m_Drag; set => m_Drag = value; }
		public bool useGravity { get => m_UseGravity; set => m_UseGravity = value; }
		public bool isKinematic { get => m_IsKinematic; set { m_IsKinematic = value; WakeUp(); } }
		/// <summary>Below this speed for 10 steps in a row the body falls asleep (0: never).</summary>
		public float sleepVelocity { get => m_SleepVelocity; set => m_SleepVelocity = value; }
		public Vector3 velocity { get => v; set { v = value; WakeUp(); } }
		/// <summary>Radians per second about the axis.</summary>
		public Vector3 angularVelocity { get => w; set { w = value; WakeUp(); } }
		/// <summary>
		/// Setting this moves the transform at once, whereas in Unity the transform follows only
		/// after the next physics step.
		/// </summary>
		public Vector3 position { get => transform.position; set => transform.position = value; }

		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) => Add(ref force, ref dv, f, mode);
		/// <summary>Inertia is taken as the mass (a unit body).</summary>
		public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) => Add(ref torque, ref dw, t, mode);
		void Add(ref Vector3 perSecond, ref Vector3 now, Vector3 f, ForceMode mode)
		{
			if (mode == ForceMode.Force || mode == ForceMode.Impulse) f /= m_Mass;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) perSecond += f; else now += f;
			WakeUp();
		}
		public bool IsSleeping() => sleeping;
		public void WakeUp() { sleeping = false; still = 0; }

		internal bool Dynamic => !m_IsKinematic;
		internal override void OnAttached() => PhysicsWorld.bodies.Add(this);
		internal override void OnDetached() => PhysicsWorld.bodies.Remove(this);

		internal void Integrate(float dt)
		{
			if (sleeping && transform.position != sleepPosition) WakeUp(); // moving the transform wakes the body, as in Unity
			if (m_IsKinematic || sleeping) { force = torque = dv = dw = Vector3.zero; return; }
			v += (force + (m_UseGravity ? Physics.gravity : Vector3.zero)) * dt + dv;
			w += torque * dt + dw;
			force = torque = dv = dw = Vector3.zero;
			v *= Mathf.Clamp01(1f - m_Drag * dt);
			w *= Mathf.Clamp01(1f - m_AngularDrag * dt);
			transform.position += v * dt;
			float a = w.magnitude * dt * Mathf.Rad2Deg;
			if (a > 0f) transform.rotation = Quaternion.AngleAxis(a, w.normalized) * transform.rotation;
		}
		internal void CheckSleep()
		{
			if (m_IsKinematic) return;
			// Unity decides sleep from mass-normalised kinetic energy against sleepThreshold. Here
			// a body sleeps after 10 checks in a row with both speeds under sleepVelocity; at 0.02
			// s steps that takes 0.2 s.
			if (v.magnitude < m_SleepVelocity && w.magnitude < m_SleepVelocity) { if (++still >= 10) { sleeping = true; sleepPosition = transform.position; } }
			else still = 0;
		}
		internal void SetV(Vector3 nv) => v = nv;
	}

	public class Rigidbody2D : Component
	{
		[SerializeField] float m_Mass = 1f, m_Drag, m_AngularDrag = 0.05f, m_GravityScale = 1f;
		[SerializeField] bool m_IsKinematic, m_Simulated = true;
		[System.NonSerialized] Vector2 v, force, dv;

		public float mass { get => m_Mass; set => m_Mass = Mathf.Max(1e-7f, value); }
		public float drag { get => m_Drag; set => m_Drag = value; }
		public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
		/// <summary>False: the body takes no part in physics (no motion, no contacts).</summary>
		public bool simulated { get => m_Simulated; set => m_Simulated = value; }
		public Vector2 velocity { get => v; set => v = value; }
		/// <summary>Degrees per second about z.</summary>
		[field: System.NonSerialized] public float angularVelocity { get; set; }

		public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Force) force += f / m_Mass; else dv += f / m_Mass;
		}

		internal bool Dynamic => !m_IsKinematic && m_Simulated;
		internal override void OnAttached() => PhysicsWorld.bodies2D.Add(this);
		internal override void OnDetached() => PhysicsWorld.bodies2D.Remove(this);

		internal void Integrate(float dt)
		{
			// A kinematic Rigidbody2D stays put here even with a velocity set. Unity moves
			// kinematic 2D bodies by their velocity, only without forces or gravity.
			if (!Dynamic) { force = dv = Vector2.zero; return; }
			v += (force + Physics2D.gravity * m_GravityScale) * dt + dv;
			force = dv = Vector2.zero;
			v *= Mathf.Clamp01(1f - m_Drag * dt);
			angularVelocity *= Mathf.Clamp01(1f - m_AngularDrag * dt);
			transform.position += (Vector3)(v * dt);
			if (angularVelocity != 0f) transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
		}
	}

	public struct SoftJointLimit { public float limit; }
	public enum ConfigurableJointMotion { Locked, Limited, Free }

	/// <summary>Keeps its connected body within linearLimit.limit of this joint's position.</summary>
	public class ConfigurableJoint : Component
	{
		[SerializeField] Rigidbody m_ConnectedBody;
		[SerializeField] SoftJointLimit m_LinearLimit;
		public Rigidbody connectedBody { get => m_ConnectedBody; set => m_ConnectedBody = value; }
		public SoftJointLimit linearLimit { get => m_LinearLimit; set => m_LinearLimit = value; }
		// The motions are data only: the limit above holds whatever they are.
		public ConfigurableJointMotion xMotion { get; set; } = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion yMotion { get; set; } = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion zMotion { get; set; } = ConfigurableJointMotion.Free;
		internal override void OnAttached() => PhysicsWorld.joints.Add(this);
		internal override void OnDetached() => PhysicsWorld.joints.Remove(this);

		internal void Solve()
		{
			var b = m_ConnectedBody;
			if (b == null || !b.gameObject.activeInHierarchy || !b.Dynamic) return;
			Vector3 a = transform.position, d = b.transform.position - a;
			float dist = d.magnitude;
			// With the default limit of 0, the connected body is pinned to the joint's position
			// every step, although Unity leaves Free axes unconstrained.
			if (dist <= m_LinearLimit.limit || dist < 1e-6f) return;
			Vector3 n = d / dist;
			b.transform.position = a + n * m_LinearLimit.limit;
			float out_ = Vector3.Dot(b.velocity, n);
			if (out_ > 0f) b.SetV(b.velocity - n * out_);
		}
	}

	public struct ClothSphereColliderPair
	{
		public SphereCollider first, second;
		public ClothSphereColliderPair(SphereCollider a) { first = a; second = null; }
	}

	/// <summary>Cloth is not simulated; it keeps the colliders it was given.</summary>
	public class Cloth : Component
	{
		public ClothSphereColliderPair[] sphereColliders { get; set; } = new ClothSphereColliderPair[0];
	}
}
