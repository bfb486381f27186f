/*
 * A scene singleton that passes each collected star to StarsManager as one star.
 */
using UnityEngine;

public class CutDunkManager : MonoBehaviour
{
    public static CutDunkManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void CollectedStar()
    {
        StarsManager.Instance.AddStar(1);
    }
}
