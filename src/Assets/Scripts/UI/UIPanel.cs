/*
 * Shows and hides one panel by switching its GameObject, optionally with a LeanTween scale pop.
 */
using UnityEngine;

/// <summary>
/// A UI panel : shown while its GameObject is active
/// </summary>
public class UIPanel : MonoBehaviour
{
    public UIPanelName PanelName;
    public float AnimationDuration = 0.25f;

    public void Show(bool animated)
    {
        // Cancelling first stops a pending hide tween, whose completion would otherwise deactivate
        // the panel just shown.
        LeanTween.cancel(gameObject);
        gameObject.SetActive(true);
        if (animated)
        {
            transform.localScale = Vector3.zero;
            LeanTween.scale(gameObject, Vector3.one, AnimationDuration).setEase(LeanTweenType.easeOutBack);
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }

    public void Hide(bool animated)
    {
        LeanTween.cancel(gameObject);
        // An inactive panel has nothing to animate, so it takes the instant path.
        if (animated && gameObject.activeSelf)
        {
            LeanTween.scale(gameObject, Vector3.zero, AnimationDuration).setEase(LeanTweenType.easeInBack).setOnComplete((c) =>
            {
                gameObject.SetActive(false);
                // Scale goes back to one so that a later instant Show starts at full size.
                transform.localScale = Vector3.one;
            });
        }
        else
        {
            gameObject.SetActive(false);
            transform.localScale = Vector3.one;
        }
    }
}
