// Stand-in for UnityEngine.Quaternion: unit quaternion rotations, Euler angles in Unity's Z-X-Y order (degrees).
using System;
using M = System.MathF;

namespace UnityEngine
{
	[Serializable]
	public struct Quaternion : IEquatable<Quaternion>
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis = axis.normalized;
			float h = angle * Mathf.Deg2Rad * 0.5f, s = M.Sin(h);
			return axis == Vector3.zero ? identity : new Quaternion(axis.x * s, axis.y * s, axis.z * s, M.Cos(h));
		}
		// Rotates around Z, then X, then Y.
		public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

		public Vector3 eulerAngles
		{
			get
			{
				// Matrix R = Ry Rx Rz: R12 = -sin x, R10 = cos x sin z, R11 = cos x cos z, R02 = cos x sin y, R22 = cos x cos y.
				Quaternion q = normalized;
				float r12 = 2f * (q.y * q.z - q.w * q.x), r10 = 2f * (q.x * q.y + q.w * q.z), r11 = 1f - 2f * (q.x * q.x + q.z * q.z);
				float cx = M.Sqrt(r10 * r10 + r11 * r11), ex = M.Atan2(-r12, cx), ey, ez = 0f;
				if (cx > 1e-5f)
				{
					ey = M.Atan2(2f * (q.x * q.z + q.w * q.y), 1f - 2f * (q.x * q.x + q.y * q.y));
					ez = M.Atan2(r10, r11);
				}
				else ey = M.Atan2(2f * (q.w * q.y - q.x * q.z), 1f - 2f * (q.y * q.y + q.z * q.z)); // gimbal lock: z = 0
				return new Vector3(Deg360(ex), Deg360(ey), Deg360(ez));
			}
			set => this = Euler(value);
		}
		static float Deg360(float rad) { float d = Mathf.Repeat(rad * Mathf.Rad2Deg, 360f); return d >= 360f ? 0f : d; }

		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			Vector3 f = forward.normalized, r = Vector3.Cross(up, f).normalized;
			// A zero forward gives identity silently here, while Unity also returns identity but
			// logs that the look rotation viewing vector is zero.
			if (f == Vector3.zero) return identity;
			if (r == Vector3.zero) r = Vector3.right;
			Vector3 u = Vector3.Cross(f, r);
			// Rotation matrix with columns r, u, f.
			float t = r.x + u.y + f.z, s;
			Quaternion q;
			if (t > 0f) { s = M.Sqrt(t + 1f) * 2f; q = new Quaternion(u.z - f.y, f.x - r.z, r.y - u.x, s * s / 4f); }
			else if (r.x > u.y && r.x > f.z) { s = M.Sqrt(1f + r.x - u.y - f.z) * 2f; q = new Quaternion(s * s / 4f, u.x + r.y, f.x + r.z, u.z - f.y); }
			else if (u.y > f.z) { s = M.Sqrt(1f + u.y - r.x - f.z) * 2f; q = new Quaternion(u.x + r.y, s * s / 4f, f.y + u.z, f.x - r.z); }
			else { s = M.Sqrt(1f + f.z - r.x - u.y) * 2f; q = new Quaternion(f.x + r.z, f.y + u.z, s * s / 4f, r.y - u.x); }
			return q.normalized;
		}

		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Vector3 a = from.normalized, b = to.normalized, c = Vector3.Cross(a, b);
			float d = Vector3.Dot(a, b);
			if (d > -0.999999f) return new Quaternion(c.x, c.y, c.z, 1f + d).normalized;
			Vector3 axis = Vector3.Cross(Vector3.right, a); // opposite: half turn around any perpendicular axis
			return AngleAxis(180f, axis.sqrMagnitude > 1e-6f ? axis : Vector3.Cross(Vector3.up, a));
		}

		public Quaternion normalized { get { float m = M.Sqrt(Dot(this, this)); return m < 1e-10f ? identity : Scaled(this, 1f / m); } }
		static Quaternion Scaled(Quaternion q, float k) => new Quaternion(q.x * k, q.y * k, q.z * k, q.w * k);
		public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		public static Quaternion Inverse(Quaternion q) { float n = Dot(q, q); return n == 0f ? q : new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n); }
		public static float Angle(Quaternion a, Quaternion b)
		{
			float d = M.Min(M.Abs(Dot(a, b)), 1f);
			return d > 1f - 1e-6f ? 0f : M.Acos(d) * 2f * Mathf.Rad2Deg;
		}
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			if (Dot(a, b) < 0f) b = Scaled(b, -1f);
			return new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t).normalized;
		}
		public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
		{
			float d = Dot(a, b);
			if (d < 0f) { d = -d; b = Scaled(b, -1f); }
			if (d > 0.9995f) return Lerp(a, b, t);
			float th = M.Acos(d), s = M.Sin(th), wa = M.Sin((1f - t) * th) / s, wb = M.Sin(t * th) / s;
			return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb).normalized;
		}
		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegrees)
		{
			float a = Angle(from, to);
			return a == 0f ? to : SlerpUnclamped(from, to, M.Min(1f, maxDegrees / a));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + 2w(u x v) + 2u x (u x v), u = (x, y, z)
			Vector3 u = new Vector3(q.x, q.y, q.z), t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
		public bool Equals(Quaternion o) => x == o.x && y == o.y && z == o.z && w == o.w;
		public override bool Equals(object o) => o is Quaternion q && Equals(q);
		public override int GetHashCode() => HashCode.Combine(x, y, z, w);
		public override string ToString() => Vector2.Format("F1", x, y, z, w);
	}
}
