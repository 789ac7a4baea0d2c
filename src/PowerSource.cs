using UnityEngine;

/// <summary>
/// Craft.Update adds current to storage each frame, scaled by frame time.
/// </summary>
public class PowerSource : MonoBehaviour {

	/// <summary>
	/// units per second
	/// </summary>
	public float current = 5;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
