/*
 * Enlarges the star as the distant camera looks toward it. Scale stays at its starting value until
 * the dot product of the camera's forward and the star's reversed forward reaches 0.8, then rises
 * to double at 1.
 */
using UnityEngine;


public class Star : MonoBehaviour {
    Camera distantCamera;
    protected float baseScale;

	// Use this for initialization
	void Start () {
        baseScale = transform.localScale.x;
        transform.LookAt(Vector3.zero);
	}
	
	// Update is called once per frame
	void Update () {
        // The camera is found lazily, and the frame that finds it skips scaling.
        if (!distantCamera) {
            distantCamera = gameObject.findInFamily<Camera>();
            return;
        }

        float multiplier = Vector3.Dot(distantCamera.transform.forward, -transform.forward);
        if (multiplier < 0.8f) {
            multiplier = 1;
        } else {
            // This maps a dot of 0.8 to 1 onto 0 to 1 and squares it. For example, a dot of 0.9
            // gives 1 + 0.25 = 1.25.
            multiplier = 1 + Mathf.Pow(1 - ((1 - multiplier) / (0.2f)), 2);
        }
        transform.localScale = new Vector3(multiplier, multiplier, multiplier) * baseScale;
	}
}
