/*
 * Runs a ball object through an endless bounce loop with LeanTween. After the start delay it
 * raises the ball to a local height, waits in the air, drops it back to zero and then squashes its
 * scale and back before starting again. Each stage's completion callback starts the next stage,
 * and the single stored tween id lets each stage cancel the one before it.
 */
using UnityEngine;

public class BouncePlayer : MonoBehaviour
{
    Rigidbody r;

    public GameObject BallGO;

    public float delay;
    [Header ("Bounce Settings")]
    public float BounceLocalHeight;
    public float BounceUpDuration;
    public LeanTweenType BounceUpEase;
    public float UpAirDelay;
    public float BounceDownDuration;
    public LeanTweenType BounceDownEase;
    public Vector3 BounceImpactScale;
    public float BounceImpactDuration;
    public LeanTweenType BounceImpactEase;
    /// <summary>
    /// Id of the bounce tween now running; -1 until the first stage starts.
    /// </summary>
    int ltBounce = -1;

    void Awake()
    {
        r = GetComponent<Rigidbody>();
    }

    void Start ()
    {
        // Invoke finds the method by its name as a string, so renaming BounceLocal would stop the
        // loop from starting without any compile error.
        Invoke ("BounceLocal", delay);
    }

    void Update ()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            
        }
    }

    public void BounceLocal()
    {
        bounceUp();
    }

    void bounceUp()
    {
        LeanTween.cancel(ltBounce);
        ltBounce = LeanTween.moveLocalY(BallGO, BounceLocalHeight, BounceUpDuration).setEase(BounceUpEase).setOnComplete(bounceDown).id;
    }
    void bounceDown()
    {
        LeanTween.cancel(ltBounce);
        ltBounce = LeanTween.moveLocalY(BallGO, 0f, BounceDownDuration).setDelay(UpAirDelay).setEase(BounceDownEase).setOnComplete(bounceImpact).id;
    }
    void bounceImpact()
    {
        LeanTween.cancel(ltBounce);
        // setLoopPingPong(1) scales to BounceImpactScale and back once, and completing it calls
        // BounceLocal, which closes the cycle.
        ltBounce = LeanTween.scale(BallGO, BounceImpactScale, BounceImpactDuration).setLoopPingPong(1).setEase(BounceImpactEase).setOnComplete(BounceLocal).id;
    }

}
