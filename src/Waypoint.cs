using UnityEngine;

// Marks a point of a Course.
public class Waypoint : MonoBehaviour {
}
