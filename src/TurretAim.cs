/*
 * Turns a turret part toward a world point, measured in its parent's space and limited by the cone
 * of the TurretBase found in its family. turnTowardsPoint uses Time.deltaTime, so each call
 * advances the turn by one frame's share at about rate degrees per second.
 */
using UnityEngine;

public class TurretAim : MonoBehaviour {
	protected Vector3 toWards;
	protected Vector3 toTarget;
	public bool printDiagnostics;
	protected TurretBase turretBase;
	public float rate = 180f;

	// Use this for initialization
	void Start () {
		turretBase = ComponentUtil.findInFamily<TurretBase>(gameObject);
	}

	private void OnDrawGizmosSelected() {
		Gizmos.color = Color.magenta;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawLine(Vector3.zero, Vector3.forward * 20);
	}
	
	public void turnTowardsPoint(Vector3 worldSpacePoint, float turnPower = 1.0f) {
		turnTowardsPoint(worldSpacePoint, transform.up, turnPower);
	}

	public void turnTowardsPoint(Vector3 worldSpacePoint, Vector3 up, float turnPower = 1.0f) {
		toWards = worldSpacePoint;
		toTarget = transform.parent.InverseTransformDirection((worldSpacePoint - transform.position).normalized);
		Quaternion targetQuaternion = Quaternion.LookRotation(toTarget);
		
		float angle = Quaternion.Angle(turretBase.centerLine, targetQuaternion);
		// The clamp applies only to cones narrower than 90 degrees. Example: with a 45-degree cone
		// and a target 60 degrees off, Slerp at 0.75 lands on the cone edge.
		if (turretBase.degreesOfFreedom < 90 && angle > turretBase.degreesOfFreedom) {
			targetQuaternion = Quaternion.Slerp(turretBase.centerLine, targetQuaternion, turretBase.degreesOfFreedom / angle);
		}
		
		float currentRotationAmount = Quaternion.Angle(transform.localRotation, targetQuaternion);
		float rotationAmount = currentRotationAmount / rate;
		// Example: 90 degrees left to turn at rate 180 gives 0.5 s. At a deltaTime of 0.02, this
		// frame covers 4% of the remaining arc.
		float lerpAmount = Time.deltaTime / rotationAmount;
		
		transform.localRotation = Quaternion.Slerp(transform.localRotation, targetQuaternion, lerpAmount * turnPower);
	}
}
