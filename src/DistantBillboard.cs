/*
 * Replaces the MeshFilter's shared mesh with a 2 by 2 quad in the local XY plane made of two
 * triangles, then turns the object to face the world origin. Editing sharedMesh changes every
 * object using that mesh.
 */
using UnityEngine;


public class DistantBillboard : MonoBehaviour {

	// Use this for initialization
	void Start () {
       MeshFilter filter = GetComponent<MeshFilter>();
        if (null == filter) {
            Debug.LogError("MeshFilter not found!");
            return;
        }

        Vector3 p0 = new Vector3(-1, -1, 0);
        Vector3 p1 = new Vector3(-1, 1, 0);
        Vector3 p2 = new Vector3(1, 1, 0);
        Vector3 p3 = new Vector3(1, -1, 0);

        Mesh mesh = filter.sharedMesh;
        mesh.Clear();

        mesh.vertices = new Vector3[] { p0, p1, p2, p3 };
        mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };


        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        mesh.Optimize();

        transform.LookAt(Vector3.zero);
	}

}
