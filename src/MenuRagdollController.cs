/*
 * Freezes the rigidbodies of a menu ragdoll, either every listed part at once on start or, after a
 * 1.5 second delay, only the parts at indices 0 and 5.
 */
using UnityEngine;

public class MenuRagdollController : MonoBehaviour {

	public GameObject[] bodyParts;
	public bool disablePhysics;

	// Use this for initialization
	void Start () {
		if(disablePhysics) {
			for(int i = 0; i < bodyParts.Length; i++) {
				bodyParts[i].GetComponent<Rigidbody>().isKinematic = true;
				bodyParts[i].GetComponent<Rigidbody>().useGravity = false;
				bodyParts[i].GetComponent<Rigidbody>().detectCollisions = false;
				bodyParts[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
			}
		} else {
			// Invoke finds the method by its name string, so renaming DisablePhysics would
			// silently stop the delayed freeze.
			Invoke("DisablePhysics", 1.5f);
		}
	}
	
	void DisablePhysics() {
		CancelInvoke();
		// bodyParts must hold at least six entries, or index 5 throws.
		bodyParts[0].GetComponent<Rigidbody>().isKinematic = true;
		bodyParts[0].GetComponent<Rigidbody>().useGravity = false;
		bodyParts[0].GetComponent<Rigidbody>().detectCollisions = false;
		bodyParts[0].GetComponent<Rigidbody>().velocity = Vector3.zero;
		bodyParts[5].GetComponent<Rigidbody>().isKinematic = true;
		bodyParts[5].GetComponent<Rigidbody>().useGravity = false;
		bodyParts[5].GetComponent<Rigidbody>().detectCollisions = false;
		bodyParts[5].GetComponent<Rigidbody>().velocity = Vector3.zero;
	}
}
