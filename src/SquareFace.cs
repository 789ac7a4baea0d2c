using UnityEngine;

/// <summary>
/// A square on the +z face of the unit cube, seen from inside; uv (0,0) at (-1,1,1) matches the
/// panels' getNormal, which sweeps down from the top row.
/// </summary>
public class SquareFace : MonoBehaviour {
	void Awake() {
		meshUp(gameObject, square(false));
	}

	internal static Mesh square(bool twoSided) {
		Vector3[] corners = { new Vector3(-1, 1, 1), new Vector3(1, 1, 1), new Vector3(1, -1, 1), new Vector3(-1, -1, 1) };
		Vector2[] uvs = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
		Mesh mesh = new Mesh();
		if (twoSided) {
			// The back gets its own vertices, so each side keeps its own normal.
			mesh.vertices = new Vector3[] { corners[0], corners[1], corners[2], corners[3], corners[0], corners[1], corners[2], corners[3] };
			mesh.uv = new Vector2[] { uvs[0], uvs[1], uvs[2], uvs[3], uvs[0], uvs[1], uvs[2], uvs[3] };
			mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3, 4, 6, 5, 4, 7, 6 };
		} else {
			mesh.vertices = corners;
			mesh.uv = uvs;
			mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
		}
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		return mesh;
	}

	// Adds only the MeshFilter and MeshRenderer still missing.
	internal static void meshUp(GameObject go, Mesh mesh) {
		MeshFilter mf = go.GetComponent<MeshFilter>();
		if (mf == null) mf = go.AddComponent<MeshFilter>();
		if (go.GetComponent<MeshRenderer>() == null) go.AddComponent<MeshRenderer>();
		mf.mesh = mesh;
	}
}
