/*
 * Cuts cables that a line segment crosses, using a 2D raycast on the Cable layer from a toward b
 * over the distance between them. TryCut handles only the first hit, while TryCutAll handles every
 * cable hit. In both cases the CableJoint found on the hit collider or its parents does the
 * cutting.
 */
using UnityEngine;

public class CableCutter : MonoBehaviour
{
    public static CableCutter Instance;

    void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void TryCut (Vector3 a, Vector3 b)
    {
        // The Vector3 points become Vector2, so z is ignored. If a equals b, both the direction
        // and the length are zero.
        var t = Physics2D.Raycast(a, (b - a), Vector2.Distance(a, b), LayerMask.GetMask("Cable"));

        if (t.collider != null)
        {
            var joint = t.transform.gameObject.GetComponentInParent<CableJoint>();
            if(joint != null)
            {
                // Cut checks Cuttable again itself.
                if(joint.Cuttable)
                    joint.Cut(t.point);
            }
        }
    }

    public void TryCutAll (Vector3 a, Vector3 b)
    {
        var hits = Physics2D.RaycastAll(a, (b - a), Vector2.Distance(a, b), LayerMask.GetMask("Cable"));

        foreach (var hit in hits)
        {
            if(hit.collider != null)
            {
                // A cable with several colliders can be hit more than once. After the first Cut
                // clears Cuttable, the repeat calls do nothing.
                var joint = hit.transform.gameObject.GetComponentInParent<CableJoint>();
                if(joint != null)
                {
                    if(joint.Cuttable)
                        joint.Cut(hit.point);
                }
            }
        }
    }
}
