using UnityEngine;

public class DissolveController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The slice swings between 0 and 0.1, repeating every pi seconds.
		renderer.material.SetFloat("_SliceAmount", 0.1f * Mathf.Abs(Mathf.Sin(Time.time)));
	}
}
