using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Aim arrow that points along SlingshotPlayer.Instance's current jump force and grows with its
/// ratio. ShowTrajectory is called each frame while aiming: the first call pops the arrow in with a
/// tween, and every call orients it, spreads ArrowParts along its forward axis and rescales it once
/// the tween ends. HideTrajectory shrinks it to zero.
/// </summary>
public class ScalableTrajectory : MonoBehaviour
{
    public Vector2 ScaleAmplitude;
    public List<GameObject> ArrowParts = new List<GameObject>();
    public float MaxAmplitude = 1f;
    public bool showing;

    void Awake()
    {
        // Starts invisible until ShowTrajectory scales it up.
        transform.localScale = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void ShowTrajectory()
    {
        if (!showing)
        {
            showing = true;
            LeanTween.cancel(gameObject);
            LeanTween.scale(gameObject, ScaleAmplitude.x * Vector3.one, 0.1f);
        }

        this.transform.forward = SlingshotPlayer.Instance.CurrentJumpForce;

        for (int i = 0; i < ArrowParts.Count; i++)
        {
            //									POSITIVE ARROW
            //				End Of parent arrow				End of the arrow
            //				|								|
            //				.-Actual arrow--Actual arrow-----
            // Starting point __________________End of the parent arrow
            
            
            ArrowParts[i].transform.localPosition = Vector3.forward * (i + 1) / ArrowParts.Count * MaxAmplitude * SlingshotPlayer.Instance.CurrentJumpForceRatio;
        }


        // Skipped while the pop-in or hide tween runs, so the size does not override that tween.
        if (!LeanTween.isTweening(gameObject))
        {
            this.transform.localScale = Mathf.Lerp(ScaleAmplitude.x, ScaleAmplitude.y, SlingshotPlayer.Instance.CurrentJumpForceRatio) * Vector3.one;
        }
    }

    public void HideTrajectory()
    {
        showing = false;
        LeanTween.cancel(gameObject);
        LeanTween.scale(gameObject, Vector3.zero, 0.15f);
    }
}
