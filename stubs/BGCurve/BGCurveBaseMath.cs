// Stand-in for BansheeGz BG Curve's math: samples each cubic Bezier section; distances, positions and tangents along the curve.
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGSpline.Curve
{
	public class BGCurveBaseMath
	{
		public enum Fields { Position = 1, PositionAndTangent = 3 }

		public class Config
		{
			public Fields Fields;
			public int Parts = 30; // samples per section
			public Config(Fields fields) { Fields = fields; }
		}

		readonly BGCurve curve;
		readonly Config config;
		Vector3[] polygon;
		readonly List<Vector3> samples = new List<Vector3>();
		readonly List<float> distances = new List<float>();

		public BGCurveBaseMath(BGCurve curve, Config config)
		{
			this.curve = curve;
			this.config = config;
		}

		public BGCurve Curve => curve;

		// -1: length of the whole curve; else the distance from the start to that point.
		public float GetDistance(int pointIndex = -1)
		{
			Refresh();
			if (distances.Count == 0) return 0;
			if (pointIndex < 0) return distances[distances.Count - 1];
			return distances[Mathf.Min(pointIndex * config.Parts, distances.Count - 1)];
		}

		public Vector3 CalcPositionByDistance(float distance)
		{
			if (!Locate(distance, out int section, out float t)) return samples.Count > 0 ? samples[0] : Vector3.zero;
			return Bezier(section, t);
		}

		// Unit direction of the curve at that distance.
		public Vector3 CalcTangentByDistance(float distance)
		{
			if (!Locate(distance, out int section, out float t)) return Vector3.zero;
			Section(section, out Vector3 a, out Vector3 b, out Vector3 c, out Vector3 d);
			float u = 1 - t;
			Vector3 v = (b - a) * (3 * u * u) + (c - b) * (6 * u * t) + (d - c) * (3 * t * t);
			if (v.sqrMagnitude < 1e-10f) v = d - a;
			return v.normalized;
		}

		// The point of the curve nearest to `point`, and its distance from the curve's start.
		public Vector3 CalcPositionByClosestPoint(Vector3 point, out float distance)
		{
			Refresh();
			distance = 0;
			if (samples.Count == 0) return Vector3.zero;
			Vector3 best = samples[0];
			float bestSqr = (point - best).sqrMagnitude;
			for (int i = 0; i + 1 < samples.Count; i++)
			{
				Vector3 s = samples[i], seg = samples[i + 1] - s;
				float len2 = seg.sqrMagnitude;
				float k = len2 > 0 ? Mathf.Clamp01(Vector3.Dot(point - s, seg) / len2) : 0;
				Vector3 q = s + seg * k;
				float d2 = (point - q).sqrMagnitude;
				if (d2 < bestSqr)
				{
					bestSqr = d2;
					best = q;
					distance = distances[i] + (distances[i + 1] - distances[i]) * k;
				}
			}
			return best;
		}

		// The sampled polyline (world space).
		internal List<Vector3> Samples { get { Refresh(); return samples; } }

		// Re-samples when a point or control moved since the last time; true if it did.
		internal bool Refresh()
		{
			Vector3[] now = curve.Polygon();
			if (polygon != null && Same(polygon, now)) return false;
			polygon = now;
			samples.Clear();
			distances.Clear();
			int count = now.Length / 3;
			if (count == 1) { samples.Add(now[0]); distances.Add(0); }
			for (int s = 0; s + 1 < count; s++)
			{
				for (int i = s == 0 ? 0 : 1; i <= config.Parts; i++)
				{
					Vector3 p = Bezier(s, (float)i / config.Parts);
					distances.Add(samples.Count == 0 ? 0 : distances[distances.Count - 1] + Vector3.Distance(samples[samples.Count - 1], p));
					samples.Add(p);
				}
			}
			return true;
		}

		static bool Same(Vector3[] a, Vector3[] b)
		{
			if (a.Length != b.Length) return false;
			for (int i = 0; i < a.Length; i++)
				if (a[i].x != b[i].x || a[i].y != b[i].y || a[i].z != b[i].z) return false;
			return true;
		}

		void Section(int s, out Vector3 a, out Vector3 b, out Vector3 c, out Vector3 d)
		{
			a = polygon[s * 3];
			b = polygon[s * 3 + 2];
			c = polygon[s * 3 + 4];
			d = polygon[s * 3 + 3];
		}

		Vector3 Bezier(int s, float t)
		{
			Section(s, out Vector3 a, out Vector3 b, out Vector3 c, out Vector3 d);
			float u = 1 - t;
			return a * (u * u * u) + b * (3 * u * u * t) + c * (3 * u * t * t) + d * (t * t * t);
		}

		// Section and Bezier parameter at a distance along the curve (clamped to the curve).
		bool Locate(float distance, out int section, out float t)
		{
			Refresh();
			section = 0;
			t = 0;
			if (samples.Count < 2) return false;
			int n = distances.Count - 1;
			distance = Mathf.Clamp(distance, 0, distances[n]);
			int lo = 0, hi = n;
			while (hi - lo > 1)
			{
				int mid = (lo + hi) / 2;
				if (distances[mid] <= distance) lo = mid; else hi = mid;
			}
			float span = distances[hi] - distances[lo];
			float f = span > 0 ? (distance - distances[lo]) / span : 0;
			section = Mathf.Min(lo / config.Parts, polygon.Length / 3 - 2);
			t = (lo - section * config.Parts + f) / config.Parts;
			return true;
		}
	}
}
