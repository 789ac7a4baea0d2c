/*
 * Fades a discharge effect by setting the material's _TintColor alpha and the z scale from
 * alphaSpectrum. Once the elapsed time reaches the second key's time (0.15 s by default), it
 * destroys the object.
 */
using UnityEngine;

public class Discharge : MonoBehaviour {
	public float timeSince = 0.0f;
	public float endTime = 0.0f;
	public AnimationCurve alphaSpectrum = new AnimationCurve(
		new Keyframe(0.0f, 0.5f),
		new Keyframe(0.15f, 0.0f)
	);

	private Color baseColor;

	// Use this for initialization
	void Start () {
		endTime = alphaSpectrum.keys[1].time;
		baseColor = renderer.material.GetColor("_TintColor");
	}
	
	// Update is called once per frame
	void Update () {
		if (timeSince >= endTime) {
			Destroy(gameObject);
		}

		timeSince += Time.deltaTime;
		float alpha = alphaSpectrum.Evaluate(timeSince);
		baseColor.a = alpha;
		renderer.material.SetColor("_TintColor", baseColor);
		transform.localScale = new Vector3(0.2f, 0.2f, alpha);
	}
}
