/*
 * Puts a marker at a world position to show a touch and hides it again; Awake hides it at the
 * start.
 */
using UnityEngine;

public class FingerTracker : MonoBehaviour
{
    public static FingerTracker Instance;

    // What shows the finger; hidden until a touch
    public GameObject Visual;

    void Awake()
    {
        Instance = this;
        Hide();
    }

    public void ShowAt(Vector3 worldPosition)
    {
        transform.position = worldPosition;
        // Visual is optional; without it, only the position changes.
        if (Visual != null)
            Visual.SetActive(true);
    }

    public void Hide()
    {
        if (Visual != null)
            Visual.SetActive(false);
    }
}
