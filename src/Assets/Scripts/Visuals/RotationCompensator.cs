using UnityEngine;

public class RotationCompensator : MonoBehaviour {

    Quaternion defaultRotation;
    void Awake() {
        defaultRotation = transform.rotation;
    }
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Resets the world rotation captured in Awake every frame, cancelling any parent rotation.
        transform.rotation = defaultRotation;
	}
}
