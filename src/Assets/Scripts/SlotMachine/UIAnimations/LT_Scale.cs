/*
 * Pulses the object's scale toward its current scale plus an amplitude, which is either fixed or
 * random per axis, as an endless ping-pong or a single pass. The tween id is kept so Stop can
 * cancel just that tween and restore the scale recorded in Awake.
 */
using UnityEngine;

public class LT_Scale : MonoBehaviour
{
    private Vector3 defaultScale;
    public bool AutoPlay = true;
    public Vector3 MaxAmplitude;
    public bool RandomValue;
    private int ltid = -1;
    public bool Loop = true;
    public float AnimationDuration;
    public LeanTweenType AnimationEase;

    void Awake ()
    {
        // Captured in Awake, before Start can call Play, so it holds the untweened scale.
        defaultScale = transform.localScale;
    }

    void Start ()
    {
        if (AutoPlay)
        {
            Play();
        }
    }

    public void Play ()
    {
        Vector3 target;

        if (RandomValue)
        {
            // Each axis gets its own random extra in 0..MaxAmplitude, so the pulse can differ
            // between axes.
            target = (transform.localScale + new Vector3(Random.Range(0.0f, MaxAmplitude.x), Random.Range(0.0f, MaxAmplitude.y), Random.Range(0.0f, MaxAmplitude.z)));
        }
        else
        {
            // Measured from the current scale rather than from defaultScale.
            target = (transform.localScale + MaxAmplitude);
        }

        if (Loop)
        {
            ltid = LeanTween.scale(gameObject, target, AnimationDuration).setLoopPingPong(-1).setEase(AnimationEase).id;
        }
        else
        {
            ltid = LeanTween.scale(gameObject, target, AnimationDuration).setEase(AnimationEase).id;
        }
    }

    public void Stop ()
    {
        LeanTween.cancel(ltid);
        Reset();
    }

    public void Reset ()
    {
        // Snaps the scale back without cancelling any tween.
        transform.localScale = defaultScale;
    }
}
