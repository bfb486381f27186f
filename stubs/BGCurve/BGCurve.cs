// Stand-in for BansheeGz BG Curve: a curve of points (inline or on their own GameObjects) joined by cubic Bezier sections.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGSpline.Curve
{
	public interface BGCurvePointI
	{
		BGCurvePoint.ControlTypeEnum ControlType { get; set; }
		Vector3 PositionLocal { get; set; }
		Vector3 PositionWorld { get; set; }
		// Control handles: offsets from the point, in the curve's local space.
		Vector3 ControlFirstLocal { get; set; }
		Vector3 ControlSecondLocal { get; set; }
	}

	public class BGCurve : MonoBehaviour
	{
		public enum EventModeEnum { Update, NoEvents }

		// NoEvents: line renderers etc. are not refreshed on their own when the points move.
		public EventModeEnum EventMode = EventModeEnum.Update;
		[SerializeField] List<BGCurvePointI> points = new List<BGCurvePointI>();

		public BGCurvePointI[] Points => points.ToArray();
		public int PointsCount => points.Count;

		public void AddPoint(BGCurvePointI point)
		{
			if (point is BGCurvePointGO go) go.curve = this;
			else if (point is BGCurvePoint p) p.curve = this;
			points.Add(point);
		}

		// World data of the curve: per point its position, first and second control positions.
		internal Vector3[] Polygon()
		{
			Vector3[] r = new Vector3[points.Count * 3];
			for (int i = 0; i < points.Count; i++)
			{
				BGCurvePointI p = points[i];
				Vector3 local = p.PositionLocal;
				bool absent = p.ControlType == BGCurvePoint.ControlTypeEnum.Absent;
				r[i * 3] = transform.TransformPoint(local);
				r[i * 3 + 1] = absent ? r[i * 3] : transform.TransformPoint(local + p.ControlFirstLocal);
				r[i * 3 + 2] = absent ? r[i * 3] : transform.TransformPoint(local + p.ControlSecondLocal);
			}
			return r;
		}
	}

	// A point stored inline in its curve.
	[Serializable]
	public class BGCurvePoint : BGCurvePointI
	{
		public enum ControlTypeEnum { Absent, BezierSymmetrical, BezierIndependant }

		internal BGCurve curve;
		ControlTypeEnum controlType;
		Vector3 positionLocal, controlFirst, controlSecond;

		BGCurvePoint() { } // for Instantiate's copy

		public BGCurvePoint(BGCurve curve, Vector3 position, ControlTypeEnum controlType, Vector3 controlFirst, Vector3 controlSecond)
		{
			this.curve = curve;
			this.controlType = controlType;
			positionLocal = position;
			this.controlFirst = controlFirst;
			this.controlSecond = controlSecond;
		}

		public ControlTypeEnum ControlType { get => controlType; set => controlType = value; }
		public Vector3 PositionLocal { get => positionLocal; set => positionLocal = value; }
		public Vector3 PositionWorld
		{
			get => curve.transform.TransformPoint(positionLocal);
			set => positionLocal = curve.transform.InverseTransformPoint(value);
		}
		public Vector3 ControlFirstLocal
		{
			get => controlFirst;
			set { controlFirst = value; if (controlType == ControlTypeEnum.BezierSymmetrical) controlSecond = -value; }
		}
		public Vector3 ControlSecondLocal
		{
			get => controlSecond;
			set { controlSecond = value; if (controlType == ControlTypeEnum.BezierSymmetrical) controlFirst = -value; }
		}
	}

	// A point on its own GameObject: its position is the GameObject's; moving (or re-parenting) it reshapes the curve.
	public class BGCurvePointGO : MonoBehaviour, BGCurvePointI
	{
		[SerializeField] internal BGCurve curve;
		public BGCurvePoint.ControlTypeEnum controlType = BGCurvePoint.ControlTypeEnum.BezierIndependant;
		public Vector3 controlFirstLocal, controlSecondLocal;

		public BGCurvePoint.ControlTypeEnum ControlType { get => controlType; set => controlType = value; }
		public Vector3 PositionWorld { get => transform.position; set => transform.position = value; }
		public Vector3 PositionLocal
		{
			get => curve.transform.InverseTransformPoint(transform.position);
			set => transform.position = curve.transform.TransformPoint(value);
		}
		public Vector3 ControlFirstLocal
		{
			get => controlFirstLocal;
			set { controlFirstLocal = value; if (controlType == BGCurvePoint.ControlTypeEnum.BezierSymmetrical) controlSecondLocal = -value; }
		}
		public Vector3 ControlSecondLocal
		{
			get => controlSecondLocal;
			set { controlSecondLocal = value; if (controlType == BGCurvePoint.ControlTypeEnum.BezierSymmetrical) controlFirstLocal = -value; }
		}
	}
}
