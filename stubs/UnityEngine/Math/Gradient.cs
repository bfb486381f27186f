// Stand-in for UnityEngine.Gradient: colour and alpha keys, evaluated by linear blending.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct GradientColorKey
	{
		public Color color; public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	[Serializable]
	public struct GradientAlphaKey
	{
		public float alpha, time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	[Serializable]
	public class Gradient
	{
		GradientColorKey[] colors = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		GradientAlphaKey[] alphas = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		public GradientColorKey[] colorKeys { get => (GradientColorKey[])colors.Clone(); set => colors = Sorted(value, k => k.time); }

		static T[] Sorted<T>(T[] keys, Func<T, float> time)
		{
			var s = (T[])keys.Clone();
			Array.Sort(s, (p, q) => time(p).CompareTo(time(q)));
			return s;
		}

		// Index i of the last key at or before t, and the blend factor towards key i+1.
		static float Locate<T>(T[] keys, Func<T, float> time, float t, out int i)
		{
			i = 0;
			if (keys.Length == 1 || t <= time(keys[0])) return 0f;
			while (i < keys.Length - 1 && time(keys[i + 1]) <= t) i++;
			if (i == keys.Length - 1) return 0f;
			float t0 = time(keys[i]), t1 = time(keys[i + 1]);
			return t1 > t0 ? (t - t0) / (t1 - t0) : 0f;
		}

		public Color Evaluate(float time)
		{
			Color c = Color.white; float a = 1f;
			if (colors.Length > 0)
			{
				float f = Locate(colors, k => k.time, time, out int i);
				c = f > 0f ? Color.LerpUnclamped(colors[i].color, colors[i + 1].color, f) : colors[i].color;
			}
			if (alphas.Length > 0)
			{
				float f = Locate(alphas, k => k.time, time, out int i);
				a = f > 0f ? Mathf.LerpUnclamped(alphas[i].alpha, alphas[i + 1].alpha, f) : alphas[i].alpha;
			}
			c.a = a;
			return c;
		}
	}
}
