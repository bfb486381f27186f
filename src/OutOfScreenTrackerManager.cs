/*
 * Singleton that reports the size of its RectTransform as Bounds. The rect is read on each access,
 * so Bounds follows layout changes.
 */
using UnityEngine;

public class OutOfScreenTrackerManager : MonoBehaviour
{
    public static OutOfScreenTrackerManager Instance;
    RectTransform trackingArea;
    public Vector2 Bounds
    {
        get
        {
            return trackingArea.rect.size;
        }
    }
    private void Awake()
    {
        Instance = this;
        trackingArea = GetComponent<RectTransform>();
        Debug.Log("SizeDelta : " + trackingArea.sizeDelta);
        Debug.Log("rect : " + trackingArea.rect);
    }
}
