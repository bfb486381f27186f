/*
 * Passes any object tagged BasketBall that collides with this one to the game manager's
 * EndLifeBall, which destroys it.
 */
using UnityEngine;

public class OutOfBounds_STK : MonoBehaviour {
    GameManager_STK gm;

    void Start() {
        gm = Singleton<GameManager_STK>.Instance;
    }

    private void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.CompareTag("BasketBall")) {
            gm.EndLifeBall(collision.gameObject);
        }
    }
}
