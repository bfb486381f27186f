/*
 * Shows a tank's stored cash as a floating balloon tied to an anchor by a two-point string.
 * AddCashToReserve grows the balloon between BalloonSize.x and BalloonSize.y by the fill ratio
 * against MaxAmount, the first level threshold. LoseCash spills cash pieces marked with the given
 * tank's collect immunity.
 */
using UnityEngine;

public class CashReserve : MonoBehaviour {
	public Rigidbody BalloonRididbody;
	public GameObject Balloon;
	public ParticleSystem CollectParticles;
	public Transform BalloonAnchor;
	public LineRenderer BalloonString;
	public Vector3 FloatingForce;
	public Vector2 BalloonSize = new Vector2(1.0f, 3.0f);
	public int CurrentAmount;
	public int MaxAmount;

	private Vector3 defaultBalloonScale;
	float targetSize = 1.0f;

	void Awake() {
		defaultBalloonScale = Balloon.transform.localScale;
		BalloonString.enabled = true;
	}

	// Use this for initialization
	void Start() {
		MaxAmount = IOGameManager.Instance.PlayerLevelThresholds [0];
		Balloon.transform.localScale = defaultBalloonScale * BalloonSize.x;

		// Unparented so the balloon floats under its own physics; the string is redrawn each
		// physics step to keep joining reserve and anchor.
		BalloonRididbody.transform.SetParent (null, true);
		BalloonString.positionCount = 2;
		BalloonString.SetPosition (0, transform.position);
		BalloonString.SetPosition (1, BalloonAnchor.position);

	}
	
	// FixedUpdate is called once per physics step
	void FixedUpdate () {
		BalloonRididbody.AddForce (FloatingForce);
		BalloonString.SetPosition (0, transform.position);
		BalloonString.SetPosition (1, BalloonAnchor.position);
	}

	public void SetBalloonColor(Color c ) {
		Balloon.GetComponent<MeshRenderer> ().material.color = c;
	}

	public void AddCashToReserve(int n) {
		CurrentAmount += n;
		// With MaxAmount 10 and CurrentAmount 5, t is 0.5 and, with BalloonSize (1,3), the scale
		// factor is 2; amounts past MaxAmount clamp at 3.
		float t = Mathf.Clamp01 ((float)CurrentAmount / (float)MaxAmount);
		updateReserveSize (t);

		CollectParticles.Emit (n);
	}

	public void LoseCash(int n, Tank t) {
		int realCashLost = n;
		// Loss is capped at what is held: holding 3 and losing 5 spills 3 pieces and leaves 0.
		if (CurrentAmount < n)
			realCashLost = CurrentAmount;

		CurrentAmount -= realCashLost;
		for (int i = 0; i < realCashLost; i++) {
			Cash c = Instantiate (ObstacleManager.Instance.CashPartModel, null);
			c.SetCollectImmunity (t);
			c.gameObject.SetActive (true);
			c.transform.position = transform.position;
			Vector3 randomVector = Random.insideUnitSphere;
			randomVector = Quaternion.AngleAxis (Random.Range (-45f, 45f), Vector3.up) * randomVector;
			c.r.AddForce (randomVector * 25f, ForceMode.Impulse);
		}
	}

	public void updateReserveSize(float t) {
		targetSize = Mathf.Lerp (BalloonSize.x, BalloonSize.y, t);
		LeanTween.cancel (Balloon);
		LeanTween.scale (Balloon, defaultBalloonScale * targetSize, 0.1f).setEase (LeanTweenType.easeOutBack);
	}

	public void ResetReserveSize() {
		// Returns to the plain default scale, not BalloonSize.x, over a slower one-second tween.
		targetSize = 1.0f;
		LeanTween.cancel (Balloon);
		LeanTween.scale (Balloon, defaultBalloonScale * targetSize, 1.0f).setEase (LeanTweenType.easeOutBack);
	}
}
