/*
 * Shakes the object it sits on, usually a camera, by tweening its local position away from a rest
 * position recorded in Awake and back again. All three presets follow one pattern. Each one
 * cancels every running tween on the object, snaps it to the rest position, and then starts a new
 * tween. A new shake therefore replaces the previous one instead of stacking on it or shifting the
 * rest point. Other code reaches it through the static Instance.
 */
using UnityEngine;

public class CameraFeedback : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one other code reaches.
    /// </summary>
    public static CameraFeedback Instance;

    private Vector3 defaultLocalPosition;

    [Header("Screenshake Settings")]
    public Vector3 SoftAmplitude;
    public LeanTweenType SoftEaseIn;
    public LeanTweenType SoftEaseOut;
    public float SoftDurationIn = 0.05f;
    public float SoftDurationOut = 0.05f;
    public float SoftDelayOut = 0.05f;

    public Vector3 HardAmplitude;
    public LeanTweenType HardEaseIn;
    public LeanTweenType HardEaseOut;
    public float HardDuration = 0.05f;
    public int HardLoops = 3;

    public Vector3 RambleAmplitude;
    public LeanTweenType RambleEaseIn;
    public LeanTweenType RambleEaseOut;
    public float RambleDuration = 0.1f;
    public int RambleLoops = 5;

    void Awake()
    {
        Instance = this;

        // Read once, before any shake moves the object; every shake offsets from this value and
        // returns to it.
        defaultLocalPosition = transform.localPosition;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void ScreenshakeSoft ()
    {
        LeanTween.cancel(gameObject);
        transform.localPosition = defaultLocalPosition;
        // Moves to rest plus SoftAmplitude over SoftDurationIn, then waits SoftDelayOut and
        // returns to rest over SoftDurationOut.
        LeanTween.moveLocal(gameObject, defaultLocalPosition + SoftAmplitude, SoftDurationIn).setEase(SoftEaseIn).setOnComplete((System.Object c) =>
        {
            LeanTween.moveLocal(gameObject, defaultLocalPosition, SoftDurationOut).setEase(SoftEaseOut).setDelay(SoftDelayOut);
        });
    }

    public void ScreenshakeHard()
    {
        LeanTween.cancel(gameObject);
        transform.localPosition = defaultLocalPosition;
        // Ping-pongs between rest and rest plus HardAmplitude for HardLoops loops, each leg taking
        // HardDuration.
        LeanTween.moveLocal(gameObject, defaultLocalPosition + HardAmplitude, HardDuration).setLoopPingPong(HardLoops).setEase(HardEaseIn).setOnComplete((System.Object c) =>
        {
        });
    }

    public void ScreenRumble()
    {
        LeanTween.cancel(gameObject);
        transform.localPosition = defaultLocalPosition;
        // Same pattern as the hard shake, using the Ramble settings for offset, leg time and loop
        // count.
        LeanTween.moveLocal(gameObject, defaultLocalPosition + RambleAmplitude, RambleDuration).setLoopPingPong(RambleLoops).setEase(RambleEaseIn).setOnComplete((System.Object c) =>
        {

        });
    }
}
