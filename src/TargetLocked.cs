/*
 * Holds a target object for other components to read.
 */
using UnityEngine;

public class TargetLocked : MonoBehaviour {
	public GameObject target;
}
