using UnityEngine;

public class FlyObstacle : MonoBehaviour
{
    public GameObject obstacleGO;
    public float Amplitude = 3f;

    // Start is called before the first frame update
    void Start()
    {
        // Places the obstacle at a random offset within Amplitude of the parent and gives it a
        // random roll about Z.
        obstacleGO.transform.localPosition = (Random.insideUnitSphere * Amplitude);
        obstacleGO.transform.localEulerAngles = new Vector3(0f, 0f, Random.Range(0f, 360f));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
