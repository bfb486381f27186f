/*
 * Destroys every object that collides with this one, whatever its tag.
 */
using UnityEngine;

public class OutOfBounds : MonoBehaviour{
    private void OnCollisionEnter(Collision collision) {
        Destroy(collision.gameObject);
    }
}
