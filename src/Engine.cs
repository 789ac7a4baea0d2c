/*
 * Spawns the exhaust wash prefab as a child at wash_point, facing along wash_normal and on this
 * object's layer, and maps throttle to thrust through a curve.
 */
using UnityEngine;

public class Engine : MonoBehaviour
{
	public float throttle;
	public Vector3 wash_point = new Vector3(0,0,-1);
	public Vector3 wash_normal = new Vector3(0,0,-1);

	public AnimationCurve throttleToThrust;
	public GameObject wash;
	protected ParticleSystem psystem;

	void Start(){
		GameObject w = Instantiate(wash, Vector3.zero, Quaternion.identity) as GameObject;
		w.transform.parent = this.transform;
		w.transform.localPosition = wash_point;
		w.transform.localRotation = Quaternion.LookRotation(wash_normal);
		w.layer = gameObject.layer;
		psystem = w.GetComponentInChildren<ParticleSystem>();

	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.TransformPoint(wash_point), 0.2f);
		Gizmos.DrawRay(new Ray( transform.TransformPoint(wash_point), transform.TransformDirection(wash_normal)));

	}


	// positive values indicate forward thrust...
	public float getThrust(){
		// Throttle is clamped to 0..1 first, so 1.5 evaluates the curve at 1 and -0.2 at 0.
		return throttleToThrust.Evaluate(Mathf.Clamp01(this.throttle));
	}

}
