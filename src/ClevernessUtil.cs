using UnityEngine;

public static class ClevernessUtil {
	// Where a projectile leaving shooterPosition at projectileSpeed meets the target flying
	// straight on at its current speed: |offset + v t| = speed t, solved for the earliest t > 0.
	public static Vector3 predictInterceptPoint(Vector3 shooterPosition, float projectileSpeed, GameObject target) {
		Vector3 targetPosition = target.transform.position;
		Propulsion prop = target.GetComponent<Propulsion>();
		if (!prop) {
			return targetPosition;
		}
		Vector3 v = target.transform.forward * prop.velocity;
		Vector3 offset = targetPosition - shooterPosition;
		float a = Vector3.Dot(v, v) - projectileSpeed * projectileSpeed;
		float b = 2f * Vector3.Dot(offset, v);
		float c = Vector3.Dot(offset, offset);
		float t = -1f;
		if (Mathf.Abs(a) < 0.0001f) {
			// Equal speeds: the equation is linear.
			if (b != 0f) {
				t = -c / b;
			}
		} else {
			float discriminant = b * b - 4f * a * c;
			if (discriminant >= 0f) {
				float root = Mathf.Sqrt(discriminant);
				float t1 = (-b - root) / (2f * a);
				float t2 = (-b + root) / (2f * a);
				t = Mathf.Min(t1, t2);
				if (t <= 0f) {
					t = Mathf.Max(t1, t2);
				}
			}
		}
		if (t <= 0f) {
			return targetPosition;
		}
		return targetPosition + v * t;
	}
}
