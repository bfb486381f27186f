/*
 * Rocks the object's local rotation back and forth, without end, between its starting angles and
 * those angles plus Rotation, beginning on Start.
 */
using UnityEngine;

public class LT_Rotation : MonoBehaviour
{
    public LeanTweenType AnimationEase = LeanTweenType.easeInOutCubic;
    public Vector3 Rotation;
    public float Duration;

    void Start ()
    {
        Play();
    }

    void Update ()
    {

    }

    public void Stop()
    {
        // Pauses every tween on this object, not just the rotation; Resume continues them all.
        LeanTween.pause(gameObject);
    }

    public void Play()
    {
        LeanTween.rotateLocal(gameObject, transform.localEulerAngles + Rotation, Duration).setEase(AnimationEase).setLoopPingPong(-1);
    }

    public void Resume()
    {
        LeanTween.resume(gameObject);
    }
}
