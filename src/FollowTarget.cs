/*
 * Each frame turns the object to look at target, and does nothing while target is unset.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour {
    public Transform target;

    void Start() {

    }

    void Update() {
        if (target) {
            transform.LookAt(target);
        }
    }
}
