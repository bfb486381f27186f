/*
 * In Awake, stores the world corners of the screen and safe-zone RectTransforms in static arrays.
 * The static properties read the minimum and maximum bounds from them. Until one instance has
 * awakened the arrays are null, and they are captured once, so later canvas changes are not picked
 * up.
 */
using UnityEngine;

public class ScreenTools : MonoBehaviour
{
    public RectTransform ScreenCanvas;
    public RectTransform SafeZoneCanvas;
    /// <summary>
    /// Size of the screen on scene view
    /// </summary>
    public static Vector3[] ScreenWorldCorners;
    public static Vector3[] SafeZoneWorldCorners;

    public static float ScreenMinX
    {
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 0 holds
        // the minimum and index 2 the maximum.
        get { return ScreenWorldCorners[0].x; }
    }
    public static float ScreenMaxX
    {
        get { return ScreenWorldCorners[2].x; }
    }
    public static float ScreenMinY
    {
        get { return ScreenWorldCorners[0].y; }
    }
    public static float ScreenMaxY
    {
        get { return ScreenWorldCorners[2].y; }
    }

    public static float SafeZoneMinX
    {
        get { return SafeZoneWorldCorners[0].x; }
    }
    public static float SafeZoneMaxX
    {
        get { return SafeZoneWorldCorners[2].x; }
    }
    public static float SafeZoneMinY
    {
        get { return SafeZoneWorldCorners[0].y; }
    }
    public static float SafeZoneMaxY
    {
        get { return SafeZoneWorldCorners[2].y; }
    }

    void Awake()
    {
        ScreenWorldCorners = new Vector3[4];
        SafeZoneWorldCorners = new Vector3[4];
        ScreenCanvas.GetWorldCorners(ScreenWorldCorners);
        SafeZoneCanvas.GetWorldCorners(SafeZoneWorldCorners);
    }


    public static Vector3 SafeZoneClamp(Vector3 v)
    {
        Vector3 n = v;
        // Only x and y are clamped and z passes through. Example: x 12 with a safe zone from -5 to
        // 5 gives 5.
        n.x = Mathf.Clamp(v.x, SafeZoneMinX, SafeZoneMaxX);
        n.y = Mathf.Clamp(v.y, SafeZoneMinY, SafeZoneMaxY);
        return n;
    }
}
