using UnityEngine;

/// <summary>
/// Redraws the predicted 3D flight of SlingshotPlayer's current aim every frame.
/// </summary>
public class TrajectorySimulation : MonoBehaviour
{
    public int segmentCount = 100;
    public float segmentScale = 1f;
    public LineRenderer sightLine;
    public int ContinueAfterImpacts = 1;
    /// <summary>Hitobject is null when no collider is hit</summary>
    Collider _hitObject;
    public Collider hitObject
    {
        get
        {
            return _hitObject;
        }
    }
    public LayerMask TrajectoryRaycast;
    private float delta;
    private float lastTime;

    void Update()
    {
        SimulatePath(SlingshotPlayer.Instance.transform.position, SlingshotPlayer.Instance.CurrentJumpForce);
    }

    void SimulatePath(Vector3 startingPoint, Vector3 speed)
    {
        // Scales the force into a per-step velocity. 0.02 is Unity's default fixed timestep.
        delta = 0.02f;
        lastTime = Time.realtimeSinceStartup;

        //Enable renderer
        sightLine.enabled = true;

        //Create a segment for each trajectory corner
        Vector3[] segment = new Vector3[segmentCount];

        //First element is the origin point
        segment[0] = startingPoint;

        //Set initial velocity
        Vector3 segVelocity = speed * delta;

        //Set default hit to null
        _hitObject = null;

        //Segment scale is like segment velocity factor for raycasting
        for (int i = 1; i < segmentCount; i++)
        {
            // Each step advances about segmentScale units. Example: speed 4, segmentScale 1 gives
            // scale 0.25. At zero velocity every point stays at the start.
            float scale = segVelocity.sqrMagnitude != 0 ? segmentScale / segVelocity.magnitude : 0;
            segVelocity += Physics.gravity * scale;
            //Check for collision from segment to segment 
            RaycastHit hit;
            // The bool result is unused. On a miss, hit keeps a null collider.
            Physics.Raycast(segment[i - 1], segVelocity, out hit, segmentScale, TrajectoryRaycast);
            // Every hit counts, the same collider included. _hitObject ends as the last collider
            // hit.
            if (hit.collider != null)
            {
                _hitObject = hit.collider;
                segment[i] = segment[i - 1] + segVelocity.normalized * hit.distance;
                // Remove gravity for the unused part of the segment, then mirror about the normal.
                segVelocity -= Physics.gravity * (segmentScale - hit.distance) / segVelocity.magnitude;
                segVelocity = Vector3.Reflect(segVelocity, hit.normal);
            }
            else
            {
                segment[i] = segment[i - 1] + segVelocity * scale;
            }
        }
        // Green at ratio 0 turns red at 1. Color.Lerp clamps ratios above 1.
        Color c1 = Color.Lerp(Color.green, Color.red, SlingshotPlayer.Instance.CurrentJumpForceRatio);
        Color c2 = c1;
        c1.a = 1;
        c2.a = 1;
        sightLine.SetColors(c1, c2);
        // segmentCount must be at least 1, because segment[0] is always written.
        sightLine.SetVertexCount(segmentCount);
        for (int i = 0; i < segmentCount; i++)
            sightLine.SetPosition(i, segment[i]);
    }

    public void clearPath()
    {
        sightLine.enabled = false;
        enabled = false;
    }

}
