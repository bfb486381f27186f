/*
 * An editor context-menu tool that lays copies of Target in a straight line under Target's parent,
 * stepping DistanceBetweenClones each time.
 */
using UnityEngine;

/// <summary>
/// A quick (and dirty) gameobject repeater tool to create a bunch of repeating prefabs
/// </summary>
public class GameObjectRepeater : MonoBehaviour {


    public GameObject Target;


    public int CloneCount;

    public Vector3 DistanceBetweenClones;



    [ContextMenu("Clone Target")]
    public void CloneTarget()
    {
        if (Target == null)
        {
            Debug.LogError("Must Specify Target");
            return;
        }

        if (CloneCount <= 0)
        {
            Debug.LogError("Clone count must be greater than 0");
            return;
        }


        GameObject baseCopy = GameObject.Instantiate(Target, Target.transform.parent);
        baseCopy.transform.position = Target.transform.position;
        baseCopy.SetActive(true);

        Vector3 NextPos = baseCopy.transform.position;
        NextPos = baseCopy.transform.position;

        // A first copy sits on Target, then CloneCount more follow; CloneCount 3 and step (2,0,0)
        // from x 0 give copies at x 0, 2, 4 and 6.
        for (int i = 0; i < CloneCount ; i++)
        {
            GameObject go = GameObject.Instantiate(Target, Target.transform.parent);
            go.transform.position = NextPos + DistanceBetweenClones;
            go.SetActive(true);

            NextPos = go.transform.position;
        }
    }
}
