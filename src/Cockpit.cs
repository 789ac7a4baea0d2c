using UnityEngine;

/// <summary>
/// Has no behaviour of its own, but other scripts can still find it with GetComponent.
/// </summary>
public class Cockpit : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
}
