/*
 * Lets the attached Cloth collide with a given sphere collider; each call replaces the cloth's
 * sphere collider list with just that one.
 */
using UnityEngine;

public class RegisterColliderCloth : MonoBehaviour {

	private Cloth clothComp;

	void Start() {
		clothComp = GetComponent<Cloth>();
	}

	public void AddSphereColliderToCloth(SphereCollider col) {
		ClothSphereColliderPair[] sphereColliderPairs = new ClothSphereColliderPair[1];
		sphereColliderPairs[0] = new ClothSphereColliderPair(col);
		clothComp.sphereColliders = sphereColliderPairs;
	}
}
