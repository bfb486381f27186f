using System.Collections.Generic;
using UnityEngine;

public class BehaviourBall_STK : MonoBehaviour {

    // Visual i is shown at combo level i+1 (the last one for higher levels)
    public List<GameObject> ComboVisuals = new List<GameObject>();
    [HideInInspector]
    public int comboLevel;

    private Rigidbody rigid;
    private bool scored;

    void Awake() {
        rigid = GetComponent<Rigidbody>();
        // Stays kinematic until it is shot. OnTriggerEnter ignores kinematic balls.
        rigid.isKinematic = true;
    }

    public void RestPos() {
        LeanTween.cancel(gameObject);
        rigid.isKinematic = true;
        rigid.velocity = Vector3.zero;
        rigid.angularVelocity = Vector3.zero;
        scored = false;
        // GameManager_STK lines the waiting balls up on the x axis
        transform.position = new Vector3(transform.position.x, 0, 0);
        transform.rotation = Quaternion.identity;
    }

    public void SetComboBall(int _comboLevel) {
        comboLevel = _comboLevel;
        // Level 0 gives -1 and hides every visual. With 3 visuals, level 5 shows index 2.
        int shown = Mathf.Min(comboLevel, ComboVisuals.Count) - 1;
        for (int i = 0; i < ComboVisuals.Count; i++) {
            ComboVisuals[i].SetActive(i == shown);
        }
    }

    private void OnTriggerEnter(Collider other) {
        // A shot ball scores once, falling into the basket
        if (scored || rigid.isKinematic || rigid.velocity.y > 0) return;
        BehaviourTarget_STK basket = other.GetComponentInParent<BehaviourTarget_STK>();
        if (basket == null) return;
        // Set before the manager calls, so a second trigger during the same fall is ignored.
        scored = true;
        GameManager_STK gm = Singleton<GameManager_STK>.Instance;
        gm.lastScoredBasket = basket.gameObject;
        gm.SetScore();
        gm.ScoreBall();
        gm.ManageTimer();
    }
}
