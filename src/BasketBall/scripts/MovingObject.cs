/*
 * Makes an object sway back and forth in local space with LeanTween once InitMovement is called.
 */
using UnityEngine;

public class MovingObject : MonoBehaviour
{
    [Header ("Movement")]
    public Vector3 MovementOffset;
    public float MovementDuration = 1f;
    public LeanTweenType MovementEase = LeanTweenType.easeInOutSine;

    // Goes to its position + MovementOffset and back, forever
    public void InitMovement()
    {
        // A zero offset would go nowhere, so no tween is started.
        if (MovementOffset == Vector3.zero)
            return;

        LeanTween.moveLocal(gameObject, transform.localPosition + MovementOffset, MovementDuration).setLoopPingPong().setEase(MovementEase);
    }
}
