// Stand-in for UnityEngine.Random: seedable xorshift128 generator with a saveable State.
using System;

namespace UnityEngine
{
	public static class Random
	{
		[Serializable]
		public struct State { internal uint s0, s1, s2, s3; }

		static State st;
		static Random() { InitState(Environment.TickCount); }

		public static State state { get => st; set => st = value; }
		public static void InitState(int seed)
		{
			st.s0 = (uint)seed;
			st.s1 = st.s0 * 1812433253u + 1u;
			st.s2 = st.s1 * 1812433253u + 1u;
			st.s3 = st.s2 * 1812433253u + 1u;
		}

		static uint Next()
		{
			uint t = st.s0 ^ (st.s0 << 11);
			st.s0 = st.s1; st.s1 = st.s2; st.s2 = st.s3;
			st.s3 = st.s3 ^ (st.s3 >> 19) ^ t ^ (t >> 8);
			return st.s3;
		}

		// In [0, 1], both ends included.
		public static float value => (Next() & 0x7FFFFFu) / 8388607f;
		// Float: min and max included. Int: max excluded (if max < min, in (max, min]).
		public static float Range(float min, float max) => min + (max - min) * value;
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			long span = (long)max - min;
			return span > 0 ? (int)(min + (long)(Next() % (ulong)span)) : (int)(min - (long)(Next() % (ulong)(-span)));
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(Math.Max(0f, 1f - z * z));
				return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
			}
		}
		public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Cbrt(value);
	}
}
