// Stand-in for BansheeGz BG Curve's line renderer component: writes the sampled curve (world space) into the LineRenderer.
using BansheeGz.BGSpline.Curve;
using UnityEngine;

namespace BansheeGz.BGSpline.Components
{
	[RequireComponent(typeof(LineRenderer))]
	public class BGCcVisualizationLineRenderer : MonoBehaviour
	{
		public bool UpdateAtStart = true;
		BGCurveBaseMath math;

		BGCurveBaseMath Math
		{
			get
			{
				if (math == null || math.Curve != GetComponent<BGCurve>())
					math = new BGCurveBaseMath(GetComponent<BGCurve>(), new BGCurveBaseMath.Config(BGCurveBaseMath.Fields.Position));
				return math;
			}
		}

		void Start()
		{
			if (UpdateAtStart) FireChangedParams();
			else Math.Refresh();
		}

		// Follows the curve while its EventMode sends events: rewrites the line when a point moved.
		void Update()
		{
			BGCurve curve = GetComponent<BGCurve>();
			if (curve != null && curve.EventMode != BGCurve.EventModeEnum.NoEvents && Math.Refresh()) Write();
		}

		public void FireChangedParams()
		{
			if (GetComponent<BGCurve>() == null) return;
			Math.Refresh();
			Write();
		}

		void Write()
		{
			LineRenderer line = GetComponent<LineRenderer>();
			if (line == null) return;
			var samples = Math.Samples;
			line.SetVertexCount(samples.Count);
			for (int i = 0; i < samples.Count; i++) line.SetPosition(i, samples[i]);
		}
	}
}
