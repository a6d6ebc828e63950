/*
 * Each frame, faces the object along its Rigidbody's velocity, unless that velocity is zero.
 */
using UnityEngine;

public class BulletRotateVelocity : MonoBehaviour {

	Rigidbody rbComp;

	void Start () {
		rbComp = GetComponent<Rigidbody> ();
	}


	void Update () {

		if (rbComp.velocity != Vector3.zero) {
			transform.rotation = Quaternion.LookRotation(rbComp.velocity);
		}
	}
}
