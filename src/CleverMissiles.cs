/*
 * Two homing behaviours steer a missile through its Steering component toward the object held by
 * its TargetLocked component. Each first waits out a seekDelay countdown. LeadingIntercept aims at
 * an intercept point predicted from the missile's position and Propulsion speed. NaiveIntercept
 * aims straight at the target's current position.
 */
using UnityEngine;

[RequireComponent (typeof (Steering))]
[RequireComponent (typeof (Propulsion))]
[RequireComponent (typeof (TargetLocked))]
public class LeadingIntercept : MonoBehaviour {
	private Transform myTransform;
	private Propulsion myPropulsion;
	private Steering steering;
	public TargetLocked myTargetLocked;
	public Vector3 projectedTargetPosition;
	public float seekDelay = 1.0f;

	private void Awake() {
		myTransform = transform;
		myPropulsion = GetComponent<Propulsion>();
		steering = GetComponent<Steering>();
		myTargetLocked = GetComponent<TargetLocked>();
	}
	
	// Update is called once per frame
	private void Update () {
		// Until seekDelay reaches zero the missile flies unsteered. With the default of 1.0 s at
		// 60 fps, that is about 60 frames.
		seekDelay -= Time.deltaTime;
		if (seekDelay > 0) {
			return;
		}

		if (!myTargetLocked.target) {
			return;
		}

		// If the target object still exists but is inactive, the missile sends "bang" to its own
		// components and does not steer this frame.
		if (!myTargetLocked.target.activeInHierarchy) {
			SendMessage("bang");
			return;
		}
		
		projectedTargetPosition = ClevernessUtil.predictInterceptPoint( myTransform.position, myPropulsion.velocity, myTargetLocked.target);
		
		steering.steerTowardsPoint(projectedTargetPosition, 1f);
	}
}

[RequireComponent (typeof (TargetLocked))]
[RequireComponent (typeof (Steering))]
public class NaiveIntercept : MonoBehaviour {
	private Steering steering;
	private TargetLocked myTargetLocked;
	public float seekDelay = 1.0f;

	private void Awake() {
		steering = GetComponent<Steering>();
		myTargetLocked = GetComponent<TargetLocked>();
	}
	
	// Update is called once per frame
	private void Update () {
		seekDelay -= Time.deltaTime;
		if (seekDelay > 0) {
			return;
		}

		if (!myTargetLocked.target) {
			return;
		}

		steering.steerTowardsPoint(myTargetLocked.target.transform.position, 1f);
	}
}
