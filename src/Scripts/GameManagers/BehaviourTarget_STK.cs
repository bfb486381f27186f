/*
 * Puts the object back where it was at Awake, stopping its tweens first.
 */
using UnityEngine;

public class BehaviourTarget_STK : MonoBehaviour {

    private Vector3 startPosition;

    void Awake() {
        startPosition = transform.position;
    }

    public void ResetPos() {
        LeanTween.cancel(gameObject);
        transform.position = startPosition;
    }
}
