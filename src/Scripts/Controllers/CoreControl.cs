/*
 * Drags the object vertically and springs it back. Move shifts it up by delta times Speed and
 * remembers where the drag began. EndMove tweens it back to that point.
 */
using UnityEngine;

public class CoreControl : MonoBehaviour
{
    public static CoreControl Instance;

    public float Speed = 0.01f;
    public float ReturnDuration = 0.3f;
    public LeanTweenType ReturnEase = LeanTweenType.easeOutBack;

    Vector3 dragStartPosition;
    bool moving;

    void Awake()
    {
        Instance = this;
    }

    public void Move(float delta)
    {
        if (!moving)
        {
            moving = true;
            // A drag that interrupts the way back keeps the first start position
            if (!LeanTween.isTweening(gameObject))
                dragStartPosition = transform.position;
            // The cancel comes after the isTweening check, since isTweening would be false once
            // the tween is cancelled.
            LeanTween.cancel(gameObject);
        }
        // Example: a delta of 200 at a Speed of 0.01 moves the object 2 units up.
        transform.position += Vector3.up * delta * Speed;
    }

    public void EndMove()
    {
        if (!moving)
            return;
        moving = false;
        LeanTween.move(gameObject, dragStartPosition, ReturnDuration).setEase(ReturnEase);
    }
}
