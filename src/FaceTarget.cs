/*
 * Each frame points this object's forward opposite the target's forward, using the target's up.
 */
using UnityEngine;

public class FaceTarget : MonoBehaviour {
	public Transform target;

	void Update() {
		transform.LookAt( transform.position + target.rotation * Vector3.back, target.rotation * Vector3.up );
	}
}
