using UnityEngine;

public class BehaviourTarget_STK : MonoBehaviour {

    // After each goal the basket moves sideways within +-MoveRangeX of its start (not at all when 0)
    public float MoveRangeX;
    public float MoveDuration = 0.5f;

    private Vector3 startPosition;

    void Awake() {
        startPosition = transform.position;
    }

    public void Scored() {
        if (MoveRangeX == 0) return;
        LeanTween.cancel(gameObject);
        LeanTween.move(gameObject, startPosition + Vector3.right * Random.Range(-MoveRangeX, MoveRangeX), MoveDuration).setEase(LeanTweenType.easeOutQuad);
    }

    public void ResetPos() {
        LeanTween.cancel(gameObject);
        transform.position = startPosition;
    }
}
