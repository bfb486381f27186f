// Stand-in for UnityEngine.Mathf: float maths helpers with Unity's semantics.
using M = System.MathF;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = M.PI, Deg2Rad = PI / 180f, Rad2Deg = 180f / PI;

		public static float Sin(float f) => M.Sin(f);
		public static float Cos(float f) => M.Cos(f);
		public static float Tan(float f) => M.Tan(f);
		public static float Sqrt(float f) => M.Sqrt(f);
		public static float Abs(float f) => M.Abs(f);
		public static int Abs(int v) => System.Math.Abs(v);
		public static float Floor(float f) => M.Floor(f);
		public static int CeilToInt(float f) => (int)M.Ceiling(f);

		public static float Min(float a, float b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;

		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => Clamp(v, 0f, 1f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
		public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0f, length);
		public static float DeltaAngle(float cur, float to) { float d = Repeat(to - cur, 360f); return d > 180f ? d - 360f : d; }
	}
}
