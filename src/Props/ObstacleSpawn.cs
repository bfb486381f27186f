/*
 * A spawn slot is free when it has no obstacle or its obstacle is no longer alive. Reading Free
 * also clears a dead obstacle's reference, so the getter changes state.
 */
using UnityEngine;

public class ObstacleSpawn : MonoBehaviour
{
    public ScoreObstacle SpawnedObstacle;

    public bool Free
    {
        get
        {
            if (SpawnedObstacle==null)
            {
                return true;
            }
            else
            {
                if (SpawnedObstacle.IsAlive)
                {
                    return false;
                }
                else
                {
                    SpawnedObstacle = null;
                    return true;
                }
            }
        }
    }
}
