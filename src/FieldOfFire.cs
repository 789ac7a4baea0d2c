/*
 * Draws editor gizmos: the current forward, up and right axes in red, green and blue. It also
 * draws four grey rays, each 10 along the forward axis recorded at Start and 4 to one side of it.
 */
using UnityEngine;

public class FieldOfFire : MonoBehaviour {
    protected Quaternion centerLine;

    protected Vector3 oforward, oright, oup;

    /// <summary>
    /// The axes are captured once, so the grey rays stay fixed while the object turns. Before Start
    /// runs they are zero.
    /// </summary>
    void Start() {
        oforward = transform.forward;
        oright = transform.right;
        oup = transform.up;
    }

    void OnDrawGizmos() {
        Gizmos.color = Color.red;
        Gizmos.DrawRay(transform.position, transform.forward * 10);
        Gizmos.color = Color.green;
        Gizmos.DrawRay(transform.position, transform.up * 10);
        Gizmos.color = Color.blue;
        Gizmos.DrawRay(transform.position, transform.right * 10);


        Gizmos.color = Color.gray;
        Gizmos.DrawRay(transform.position, oforward * 10 + oright * 4);
        Gizmos.DrawRay(transform.position, oforward * 10 - oright * 4);
        Gizmos.DrawRay(transform.position, oforward * 10 + oup * 4);
        Gizmos.DrawRay(transform.position, oforward * 10 - oup * 4);
    }
}
