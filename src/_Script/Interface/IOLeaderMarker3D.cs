using UnityEngine;

/// <summary>
/// Holds a target transform and has no behaviour of its own.
/// </summary>
public class IOLeaderMarker3D : MonoBehaviour {
	public Transform Target;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
