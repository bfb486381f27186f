/*
 * Sets up a move like a one-way move, but the tween ping-pongs, going out by the offset and back.
 * MoveLocal chooses between local and world space.
 */
using UnityEngine;

public class LT_PingPong : MonoBehaviour
{
    public LeanTweenType Ease;
    public bool MoveLocal;
    public bool IgnoreTimeScale;
    public float movementDirectionX;
    public float movementDirectionY;
    public float movementDirectionZ;
    public float AnimationDuration;
    public bool StartFromCenter;

    void Start ()
    {
        if (StartFromCenter)
        {
            if (MoveLocal)
            {
                // Shifts back by half the offset first so the swing is centred on where the object
                // started; offset (0,2,0) from y = 0 swings between -1 and 1.
                transform.localPosition -= new Vector3(movementDirectionX * 0.5f, movementDirectionY * 0.5f, movementDirectionZ * 0.5f);
            }
            else
            {
                transform.position -= new Vector3(movementDirectionX * 0.5f, movementDirectionY * 0.5f, movementDirectionZ * 0.5f);
            }
        }

        if (MoveLocal)
        {
            // The destination uses the position after the shift. IgnoreTimeScale lets the tween
            // run on unscaled time.
            LeanTween.moveLocal(gameObject, transform.localPosition + new Vector3(movementDirectionX, movementDirectionY, movementDirectionZ), AnimationDuration).setLoopPingPong(0).setEase(Ease).setIgnoreTimeScale(IgnoreTimeScale);
        }
        else
        {
            LeanTween.move(gameObject, transform.position + new Vector3(movementDirectionX, movementDirectionY, movementDirectionZ), AnimationDuration).setLoopPingPong(0).setEase(Ease).setIgnoreTimeScale(IgnoreTimeScale);
        }
    }
}
