/*
 * A collectible cash piece. Collect makes it kinematic, disables its collider, parents it to the
 * collecting tank and tweens it there; giveCashToTank then credits the pilot and deactivates the
 * piece. SetCollectImmunity tints it with a tank's colour and marks it immune to that tank for
 * three seconds.
 */
using UnityEngine;

public class Cash : MonoBehaviour {
	public int CashValue = 1;
	public Rigidbody r;
	public SphereCollider CollisionSphere;

	bool vacuumed = false;

	public float VaccumSpeed = 0.25f;
	public LeanTweenType VaccumEase;

	public bool Immune;
	public Tank CollectImmunity;
	Tank TankVacuuming;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetCollectImmunity(Tank t) {
		foreach (MeshRenderer mr in GetComponentsInChildren<MeshRenderer>()) {
			mr.material.color = t.Pilot.PlayerColor;
		}
		CollectImmunity = t;
		Immune = true;
		// Restarting the timer gives the latest call the full three seconds.
		CancelInvoke ("RemoveImmunity");
		Invoke ("RemoveImmunity", 3.0f);
	}

	void RemoveImmunity() {
		foreach (MeshRenderer mr in GetComponentsInChildren<MeshRenderer>()) {
			mr.material.color = Color.yellow;
		}
		CancelInvoke("RemoveImmunity");
		Immune =false;
		CollectImmunity = null;
	}

	public void Collect(Tank tank) {
		// The vacuumed flag makes any later Collect call, from any tank, do nothing.
		if (vacuumed)
			return;

		vacuumed = true;
		r.useGravity = false;
		r.isKinematic = true;
		CollisionSphere.enabled = false;
		TankVacuuming = tank;
		transform.SetParent (tank.transform, true);
		LeanTween.move (gameObject, tank.transform.position, VaccumSpeed).setEase (VaccumEase).setOnComplete (giveCashToTank);
	}

	void giveCashToTank() {
		// The tank reference is cleared after crediting, so the score is added once per piece.
		if (TankVacuuming != null) {
			TankVacuuming.ShowScoreFeedback (CashValue); 
			TankVacuuming.Pilot.AddScore (CashValue);
			if (TankVacuuming.Pilot.HumanPlayer)
				VibrationManager.VibrateLight ();
			TankVacuuming = null;
		}
		gameObject.SetActive (false);
	}

}
