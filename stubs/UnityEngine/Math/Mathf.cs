// Stand-in for UnityEngine.Mathf: float maths helpers with Unity's semantics.
using M = System.MathF;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = M.PI, Deg2Rad = PI / 180f, Rad2Deg = 180f / PI;
		public const float Infinity = float.PositiveInfinity, NegativeInfinity = float.NegativeInfinity, Epsilon = float.Epsilon;

		public static float Sin(float f) => M.Sin(f);
		public static float Cos(float f) => M.Cos(f);
		public static float Tan(float f) => M.Tan(f);
		public static float Asin(float f) => M.Asin(f);
		public static float Acos(float f) => M.Acos(f);
		public static float Atan(float f) => M.Atan(f);
		public static float Atan2(float y, float x) => M.Atan2(y, x);
		public static float Sqrt(float f) => M.Sqrt(f);
		public static float Pow(float f, float p) => M.Pow(f, p);
		public static float Exp(float p) => M.Exp(p);
		public static float Log(float f) => M.Log(f);
		public static float Log(float f, float p) => M.Log(f, p);
		public static float Abs(float f) => M.Abs(f);
		public static int Abs(int v) => System.Math.Abs(v);
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
		public static float Floor(float f) => M.Floor(f);
		public static float Ceil(float f) => M.Ceiling(f);
		public static float Round(float f) => M.Round(f);
		public static int FloorToInt(float f) => (int)M.Floor(f);
		public static int CeilToInt(float f) => (int)M.Ceiling(f);
		public static int RoundToInt(float f) => (int)M.Round(f);

		public static float Min(float a, float b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Min(params float[] v) { float m = v.Length > 0 ? v[0] : 0f; foreach (var x in v) m = Min(m, x); return m; }
		public static float Max(params float[] v) { float m = v.Length > 0 ? v[0] : 0f; foreach (var x in v) m = Max(m, x); return m; }

		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => Clamp(v, 0f, 1f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
		public static float InverseLerp(float a, float b, float v) => a != b ? Clamp01((v - a) / (b - a)) : 0f;
		public static float MoveTowards(float cur, float to, float maxDelta) => Abs(to - cur) <= maxDelta ? to : cur + Sign(to - cur) * maxDelta;
		public static bool Approximately(float a, float b) => Abs(b - a) < Max(1e-6f * Max(Abs(a), Abs(b)), Epsilon * 8f);
		public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0f, length);
		public static float PingPong(float t, float length) => length - Abs(Repeat(t, length * 2f) - length);
		public static float DeltaAngle(float cur, float to) { float d = Repeat(to - cur, 360f); return d > 180f ? d - 360f : d; }
		public static float LerpAngle(float a, float b, float t) => a + DeltaAngle(a, b) * Clamp01(t);

		public static float SmoothDamp(float cur, float to, ref float vel, float smoothTime, float maxSpeed = Infinity) =>
			SmoothDamp(cur, to, ref vel, smoothTime, maxSpeed, Time.deltaTime);
		// Critically damped spring, exp(-omega*dt) approximated by a polynomial; never overshoots the target.
		public static float SmoothDamp(float cur, float to, ref float vel, float smoothTime, float maxSpeed, float dt)
		{
			smoothTime = Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime, x = omega * dt, decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = Clamp(cur - to, -maxSpeed * smoothTime, maxSpeed * smoothTime), goal = cur - change;
			float temp = (vel + omega * change) * dt;
			vel = (vel - omega * temp) * decay;
			float result = goal + (change + temp) * decay;
			if (to - cur > 0f == result > to) { result = to; vel = 0f; }
			return result;
		}
	}
}
