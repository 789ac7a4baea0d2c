using UnityEngine;

/// <summary>
/// A UV sphere of radius 1; the renderer is left to the caller.
/// </summary>
public class SphereMesh : MonoBehaviour {
	const int rings = 16;
	const int segments = 24;

	void Awake() {
		Vector3[] vertices = new Vector3[(rings + 1) * (segments + 1)];
		Vector2[] uv = new Vector2[vertices.Length];
		int[] triangles = new int[rings * segments * 6];
		for (int i = 0; i <= rings; i++) {
			float theta = Mathf.PI * i / rings;
			for (int j = 0; j <= segments; j++) {
				float phi = 2f * Mathf.PI * j / segments;
				int k = i * (segments + 1) + j;
				vertices[k] = new Vector3(Mathf.Sin(theta) * Mathf.Cos(phi), Mathf.Cos(theta), Mathf.Sin(theta) * Mathf.Sin(phi));
				uv[k] = new Vector2((float)j / segments, 1f - (float)i / rings);
			}
		}
		int n = 0;
		for (int i = 0; i < rings; i++) {
			for (int j = 0; j < segments; j++) {
				int a = i * (segments + 1) + j, b = a + 1, c = a + segments + 1, d = c + 1;
				// Clockwise seen from outside.
				triangles[n++] = a; triangles[n++] = b; triangles[n++] = d;
				triangles[n++] = a; triangles[n++] = d; triangles[n++] = c;
			}
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		// On a unit sphere each normal is its position.
		mesh.normals = vertices;
		mesh.RecalculateBounds();

		MeshFilter mf = GetComponent<MeshFilter>();
		if (mf == null) mf = gameObject.AddComponent<MeshFilter>();
		mf.mesh = mesh;
	}
}
