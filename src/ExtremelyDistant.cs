/*
 * Each frame places the object at a fixed offset from the player camera, so the camera never moves
 * closer to it.
 */
using UnityEngine;

public class ExtremelyDistant : MonoBehaviour {
    public Vector3 relativePosition = Vector3.zero;

    void Update() {
        transform.position = Player.instance.playerCamera.component.transform.position + relativePosition;
    }

}
