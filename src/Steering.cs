/*
 * Turns toward a direction by at most turnRate × power degrees per second, never overshooting it;
 * roll spins about local z.
 */
using UnityEngine;

public class Steering : MonoBehaviour {
	public float turnRate = 90f; // degrees per second at full power
	public float rollRate = 90f;

	public void steerTowardsDirection(Vector3 direction, float power) {
		// Keeping the current up reduces unwanted roll.
		Quaternion goal = Quaternion.LookRotation(direction, transform.up);
		transform.rotation = Quaternion.RotateTowards(transform.rotation, goal, turnRate * power * Time.deltaTime);
	}

	public void steerTowardsPoint(Vector3 worldPoint, float power) {
		steerTowardsDirection(worldPoint - transform.position, power);
	}

	public void roll(float amount) {
		transform.Rotate(0f, 0f, rollRate * amount * Time.deltaTime);
	}
}
