/*
 * Each frame, rolls this object around its z axis according to the Target's x position, leaving
 * the x and y rotation as they are.
 */
using UnityEngine;

public class CameraRoller : MonoBehaviour
{
    public Transform Target;
    public float MaxRollAngle = 10.0f;
    public float MaxTargetAmplitude = 5.0f;
    public bool UseLocalPosition;

    void Start ()
    {

    }

    void Update ()
    {
        if (Target != null)
        {
            if (UseLocalPosition)
            {
                // Clamps x to plus or minus MaxTargetAmplitude and maps it to 0..1, which Lerp
                // turns into -MaxRollAngle..MaxRollAngle; with 5 and 10, x = 2.5 gives 0.75 and 5
                // degrees, and x = -8 clamps to 0 and gives -10 degrees. MaxTargetAmplitude is a
                // divisor, so it must not be zero.
                var relativeAmplitude = (Mathf.Clamp(Target.localPosition.x, -MaxTargetAmplitude, MaxTargetAmplitude) + MaxTargetAmplitude) * 0.5f / MaxTargetAmplitude;
                var relativeAngle = Mathf.Lerp(-MaxRollAngle, MaxRollAngle, relativeAmplitude);
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, relativeAngle);
            }
            else
            {
                // Same mapping as the local branch, but read from the world-space x.
                var relativeAmplitude = (Mathf.Clamp(Target.position.x, -MaxTargetAmplitude, MaxTargetAmplitude) + MaxTargetAmplitude) * 0.5f / MaxTargetAmplitude;
                var relativeAngle = Mathf.Lerp(-MaxRollAngle, MaxRollAngle, relativeAmplitude);
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, relativeAngle);
            }
        }
    }
}
