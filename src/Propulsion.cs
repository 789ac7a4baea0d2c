using UnityEngine;

public class Propulsion : MonoBehaviour {
	public float velocity;
	public float initialVelocity;
	public float throttle;

	private Engine[] engines;
	private float launchVelocity;

	void Awake() {
		launchVelocity = velocity;
	}

	// A pooled round is re-enabled before Ordinance broadcasts activate; without this reset
	// every reuse would add the firing ship's speed on top of the last launch speed.
	void OnEnable() {
		velocity = launchVelocity;
	}

	void Start() {
		engines = GetComponentsInChildren<Engine>();
	}

	void Update() {
		// With engines the speed is their thrust; without (bolts, missiles) it stays as given.
		if (engines.Length > 0) {
			velocity = 0f;
			foreach (Engine engine in engines) {
				engine.throttle = throttle;
				velocity += engine.getThrust();
			}
		}
		transform.position += transform.forward * velocity * Time.deltaTime;
	}

	public void setThrottle(float value) {
		throttle = Mathf.Clamp01(value);
	}

	public void adjustThrottle(float delta) {
		setThrottle(throttle + delta);
	}
}
