/*
 * Ties an anchor to the ball with a ConfigurableJoint and draws a two-point curve between them. On
 * Start, InitCable connects to the assigned ball, or to the singleton ball if none is set, and
 * registers with it. It then builds the curve math, parents the curve's end point to the ball and
 * sets the joint's length limit. Cut hands the loose end to a new free rigidbody and shortens the
 * limit. It also unregisters from the ball and emits particles along the curve from the cut point
 * onward.
 */
using UnityEngine;
using BansheeGz.BGSpline.Curve;

public class CableJoint : MonoBehaviour
{
    [Header ("Cable Settings")]
    public bool AutoCableLength = true;
    /// <summary>
    /// Used only when AutoCableLength is false.
    /// </summary>
    public float CableLengthOverride = 5f;
    public BasketBallPassive ConnectedBall;
    public float ForceOnStart;
    public bool Cuttable = true;
    public ConfigurableJoint Joint;

    public BGCurve CurveToDraw;
    public BGCurveBaseMath bcgMath;
    public ParticleSystem cutParticles;

    void Start()
    {
        InitCable();

        // A non-zero value gives the ball a sideways impulse once setup is done.
        if(ForceOnStart != 0)
        {
            if(ConnectedBall != null)
                AddForceToBall(ForceOnStart);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The Space key plays the particles along the whole cable, starting at distance 0.
        if(Input.GetKeyDown(KeyCode.Space))
        {
            PlayParticlesAlongCurve();
        }
    }

    public void PlayParticlesAlongCurve(float startDistance = 0)
    {
        Debug.Log("start : " + startDistance + " total : " + bcgMath.GetDistance());
        // Steps 0.25 units along the curve and emits 5 particles at each step. Example: start 1
        // with a limit of 3 gives positions 1, 1.25 … 2.75, which is 8 steps and 40 particles.
        for (float t = startDistance; t < bcgMath.GetDistance(-1); t += 0.25f)
        {
            cutParticles.transform.position = bcgMath.CalcPositionByDistance(t);
            cutParticles.Emit(5);
        }
    }

    public void InitCable()
    {
        if (ConnectedBall != null)
        {
            Joint.connectedBody = ConnectedBall.R;
            ConnectedBall.Connect(this);
        }
        else
        {
            // The fallback relies on BasketBallPassive.Instance, which its Awake sets before any
            // Start runs in the same load.
            Joint.connectedBody = BasketBallPassive.Instance.R;
            ConnectedBall = BasketBallPassive.Instance;
            BasketBallPassive.Instance.Connect(this);
        }

        bcgMath = new BGCurveBaseMath(CurveToDraw, (new BGCurveBaseMath.Config(BGCurveBaseMath.Fields.PositionAndTangent)));

        var p0 = (BGCurvePointGO)CurveToDraw.Points[0];
        // Points the first point's outgoing handle one unit toward the ball.
        p0.ControlSecondLocal = (Joint.connectedBody.position - p0.PositionWorld).normalized;

        var p1 = ((BGCurvePointGO)CurveToDraw.Points[1]).transform;
        // Parenting the end point to the ball makes the drawn curve follow the ball.
        p1.parent = Joint.connectedBody.transform;
        p1.localPosition = Vector3.zero;

        // linearLimit is a struct, so a copy is changed and then assigned back.
        var s = Joint.linearLimit;

        if (AutoCableLength)
        {
            // Auto length is the distance at setup time, so the cable starts taut.
            s.limit = Vector3.Distance(transform.position, Joint.connectedBody.transform.position);
        }
        else
        {
            s.limit = CableLengthOverride;
        }

        Joint.linearLimit = s;
    }

    public void Cut(Vector3 cutPosition)
    {
        if(!Cuttable)
            return;

        // Cleared before anything else, so later cuts of this cable do nothing.
        Cuttable = false;

        VibrationManager.VibrateMedium();

        if(DunkCutTitleScreen.Instance != null)
            DunkCutTitleScreen.Instance.HideTutorial();

        float d = 0;
        // d is the curve distance of the point nearest the cut, so particles run only from the cut
        // toward the ball's end.
        bcgMath.CalcPositionByClosestPoint(cutPosition, out d);
        PlayParticlesAlongCurve(d);

        var p1 = ((BGCurvePointGO)CurveToDraw.Points[1]).transform;
        p1.parent = null;

        // The loose end gets its own body with the ball's velocity and drag 2. It is then placed
        // at the cut point, and the joint pulls it instead of the ball.
        var r = p1.gameObject.AddComponent<Rigidbody>();
        r.velocity = Joint.connectedBody.velocity;
        r.drag = 2;
        r.transform.position = ConnectedBall.transform.position;

        var s = Joint.linearLimit;
        // Example: an anchor 5 units from the cut gives a limit of 4.
        s.limit = Vector3.Distance(transform.position, cutPosition) * 0.8f;
        Joint.linearLimit = s;

        p1.transform.position = cutPosition;

        Joint.connectedBody = r;
        // This may spin the ball if it was the last cable.
        ConnectedBall.Disconnect(this);
    }

    void AddForceToBall (float f)
    {
        // Perpendicular turns the 2D vector (x,y) into (-y,x). Example: anchor (0,5) and ball
        // (0,0) give (-5,0), so the impulse is (f,0).
        var dir = Vector2.Perpendicular(transform.position - ConnectedBall.transform.position);
        ConnectedBall.R.AddForce((dir.normalized * -f), ForceMode.Impulse);
    }
}
