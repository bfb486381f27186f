/*
 * Builds an endless path by chaining random BG curve templates end to end, and answers position
 * and tangent queries by distance along the whole chain. GeneratedCurves, GeneratedMath and
 * GeneratedCurveDistances are parallel lists; the last holds each piece's cumulative end distance,
 * and CurrentCurveDistance equals its final entry. Position queries past the known length append
 * pieces until the distance is covered, while tangent queries never append. Awake spawns the first
 * piece, so queries work from Start on.
 */
using System.Collections.Generic;
using UnityEngine;

using BansheeGz.BGSpline.Components;
using BansheeGz.BGSpline.Curve;

public class CurveManager : MonoBehaviour
{
    public static CurveManager Instance;
    public List<BGCurve> AvailableCurves = new List<BGCurve>();
    public List<float> GeneratedCurveDistances = new List<float>();
    public float CurrentCurveDistance;
    public List<BGCurve> GeneratedCurves = new List<BGCurve>();
    public List<BGCurveBaseMath> GeneratedMath = new List<BGCurveBaseMath>();
    public float DEBUG_T;
    [Header("Point Generation")]
    public BGCurve Generated;
    public Vector3 MaxAmplitude= new Vector3(25, 25, 25);

    void Awake()
    {
        Instance = this;
        AddCurveToGenerated();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public Vector3 CalcPositionByDistance(float d)
    {
        float cumulatedDistance = d;
        // Each recursion appends one random piece, so a far distance simply adds pieces until it
        // is covered.
        if (d > CurrentCurveDistance)
        {
            Debug.LogError("d : " + d + " is out of current curve distance : " + CurrentCurveDistance);
            AddCurveToGenerated();
            return CalcPositionByDistance(d);
        }
        Vector3 pos = Vector3.zero;
        // The loop stops before the newest piece. With ends [30, 70, 120], d = 45 maps to piece 1
        // at local distance 15, while d = 100 finds no match, appends a piece and retries.
        for (int i = 0; i < GeneratedCurveDistances.Count - 1; i++)
        {
            if (d < GeneratedCurveDistances[i])
            {
                BGCurve curve = GeneratedCurves[i];
                if (i > 0)
                {
                    cumulatedDistance = d - GeneratedCurveDistances[i - 1];
                }
                pos = GeneratedMath[i].CalcPositionByDistance(cumulatedDistance);
                return pos;
            }
        }
        AddCurveToGenerated();
        return CalcPositionByDistance(d);
    }
    public Vector3 CalcTangentByDistance(float d)
    {
        float cumulatedDistance = d;
        // Nothing is appended here: at or beyond the total length the tangent is zero.
        if (d >= CurrentCurveDistance)
        {
            return Vector3.zero;
        }
        Vector3 tangent = Vector3.zero;
        for (int i = 0; i < GeneratedCurveDistances.Count; i++)
        {
            // Uses <= so that a distance exactly at a piece's end, such as 30 with ends [30, 70],
            // reads the end of piece 0 rather than the start of piece 1.
            if (d <= GeneratedCurveDistances[i])
            {
                BGCurve curve = GeneratedCurves[i];
                if (i > 0)
                {
                    cumulatedDistance = d - GeneratedCurveDistances[i - 1];
                }
                tangent = GeneratedMath[i].CalcTangentByDistance(cumulatedDistance);
                return tangent;
            }
        }
        return tangent;
    }
    [ContextMenu("Clear Curve")]
    public void ClearGenerated()
    {
        foreach (var curve in GeneratedCurves)
        {
            if (curve != null)
            {
                // Destroy cannot be used outside play mode, so the editor context-menu path
                // destroys immediately.
                if (Application.isPlaying)
                {
                    Destroy(curve.gameObject);
                }
                else
                {
                    DestroyImmediate(curve.gameObject);
                }
            }
        }
        GeneratedCurveDistances.Clear();
        GeneratedCurves.Clear();
        GeneratedMath.Clear();
        CurrentCurveDistance = 0f;
    }
    [ContextMenu("Spawn Curve")]
    public void AddCurveToGenerated()
    {
        // Random.Range with ints excludes the max, so any template can be picked; the list needs
        // at least one entry.
        BGCurve chosen = AvailableCurves[UnityEngine.Random.Range(0, AvailableCurves.Count)];
        BGCurve curve = Instantiate(chosen, transform);
        curve.gameObject.SetActive(true);
        curve.transform.rotation = chosen.transform.rotation;
        // The first piece sits at the origin. Each later piece starts at the world position of the
        // previous piece's last point, which keeps the chain continuous.
        if (GeneratedCurves.Count == 0)
        {
            curve.transform.position = Vector3.zero;
            curve.EventMode = BGCurve.EventModeEnum.NoEvents;
            BGCcVisualizationLineRenderer lineRenderer = curve.GetComponent<BGCcVisualizationLineRenderer>();
            lineRenderer.UpdateAtStart = false;
            curve.GetComponent<LineRenderer>().SetPosition(0, new Vector3(0, 0, -10));
        }
        else
        {
            BGCurve last = GeneratedCurves[GeneratedCurves.Count - 1];
            curve.transform.position = last.Points[last.PointsCount - 1].PositionWorld;

            BGCcVisualizationLineRenderer lineRenderer = curve.GetComponent<BGCcVisualizationLineRenderer>();
            lineRenderer.FireChangedParams();
        }
        // Both query methods need position-and-tangent math, and the piece's full length advances
        // the running total.
        BGCurveBaseMath m = new BGCurveBaseMath(curve, new BGCurveBaseMath.Config(BGCurveBaseMath.Fields.PositionAndTangent));
        GeneratedCurves.Add(curve);
        GeneratedMath.Add(m);
        CurrentCurveDistance += m.GetDistance(-1);
        GeneratedCurveDistances.Add(CurrentCurveDistance);
        curve.GetComponent<LineRenderer>().SetPosition(0, new Vector3(0, 0, -10));
    }
    [ContextMenu("Add Point to curve")]
    public void AutoGeneratePoint()
    {
        if (Generated == null)
        {
            Debug.LogError("No curve to add point to : ");
            return;
        }
        // With the default MaxAmplitude and the last point at the origin, the new point lands at
        // (25, 25, 25) or (-25, 25, 25). Random.Range(0, 100) yields 0..99, so x flips for 51..99,
        // which is 49 times in 100.
        Vector3 diff = MaxAmplitude;
        if (UnityEngine.Random.Range(0, 100) > 50)
        {
            diff.x *= -1;
        }
        Vector3 targetPos = Generated.Points[Generated.PointsCount - 1].PositionWorld + diff;
        Vector3 tan1 = diff * .5f;
        // The two handles are half the step in opposite directions, so the point's symmetric
        // Bezier tangent follows the step.
        Vector3 tan2 = diff * -.5f;

        BGCurvePoint p = new BGCurvePoint(Generated, targetPos, BGCurvePoint.ControlTypeEnum.BezierSymmetrical, tan2, tan1);
        Generated.AddPoint(p);
    }
    public void UpdateGeneratedControlPoints()
    {
    }
}
