using UnityEngine;

/// <summary>
/// The square of SquareFace, seen from both sides.
/// </summary>
public class ShellFace : MonoBehaviour {
	void Awake() {
		SquareFace.meshUp(gameObject, SquareFace.square(true));
	}
}
