using UnityEngine;

/// <summary>
/// Holds a reference to its mind and has no behaviour of its own.
/// </summary>
public class AI_Player : MonoBehaviour {
	public AI_Mind Mind;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
