using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    public bool FlipZ;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        lookAtCam();
    }

    [ContextMenu("Look At now")]
    void lookAtCam()
    {
        transform.LookAt(Camera.main.transform);
        // FlipZ turns the object to face away from the camera instead.
        if (FlipZ)
            transform.forward *= -1;
    }
}
