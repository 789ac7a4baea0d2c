/*
 * Stores the part's starting local rotation as the centre line of a coverage cone.
 * pointWithinCoverage tests a world point against degreesOfFreedom in parent space, the same way
 * TurretAim clamps its aim. The gizmo draws the cone with a field of view of twice
 * degreesOfFreedom.
 */
using UnityEngine;

public class TurretBase : MonoBehaviour {
	protected Quaternion _centerLine;
	public Quaternion centerLine {
		get { return _centerLine; }
		private set {}
	}
	public float degreesOfFreedom = 45;

	void Start () {
		_centerLine = transform.localRotation;
	}

	public bool pointWithinCoverage(Vector3 worldSpacePoint) {
		Vector3 toTarget = transform.parent.InverseTransformDirection((worldSpacePoint - transform.position).normalized);
		Quaternion targetQuaternion = Quaternion.LookRotation(toTarget);
		return Quaternion.Angle(targetQuaternion, _centerLine) < degreesOfFreedom;
	}

	private void OnDrawGizmosSelected() {
		Gizmos.color = Color.red;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawFrustum(Vector3.zero, degreesOfFreedom * 2, 0.01f, 10, 1.0f);
	}
}
