// Stand-in of the Unity engine: mesh data with real normals and bounds, and the MeshFilter that holds a mesh.

namespace UnityEngine {
	public class Mesh : Object {
		Vector3[] vertexArray = new Vector3[0];
		Vector3[] normalArray = new Vector3[0];
		Vector2[] uvArray = new Vector2[0];
		int[] triangleArray = new int[0];
		// The MeshFilter this mesh was instanced for, if any.
		internal MeshFilter owner;

		public Vector3[] vertices { get { return (Vector3[])vertexArray.Clone(); } set { vertexArray = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])normalArray.Clone(); } set { normalArray = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvArray.Clone(); } set { uvArray = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])triangleArray.Clone(); } set { triangleArray = (int[])value.Clone(); } }
		public int vertexCount { get { return vertexArray.Length; } }
		public Bounds bounds { get; set; }

		public void Clear() {
			vertexArray = new Vector3[0];
			normalArray = new Vector3[0];
			uvArray = new Vector2[0];
			triangleArray = new int[0];
		}

		// Each vertex gets the sum of its triangles' area-weighted face normals, normalised.
		public void RecalculateNormals() {
			var n = new Vector3[vertexArray.Length];
			for (int t = 0; t + 2 < triangleArray.Length; t += 3) {
				int a = triangleArray[t], b = triangleArray[t + 1], c = triangleArray[t + 2];
				Vector3 face = Vector3.Cross(vertexArray[b] - vertexArray[a], vertexArray[c] - vertexArray[a]);
				n[a] += face;
				n[b] += face;
				n[c] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normalArray = n;
		}

		public void RecalculateBounds() {
			if (vertexArray.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			var b = new Bounds(vertexArray[0], Vector3.zero);
			foreach (Vector3 v in vertexArray) b.Encapsulate(v);
			bounds = b;
		}

		public void Optimize() { }

		internal Mesh copy() {
			return new Mesh { name = name + " Instance", vertexArray = vertexArray, normalArray = normalArray, uvArray = uvArray, triangleArray = triangleArray, bounds = bounds };
		}
	}

	public class MeshFilter : Component {
		Mesh shared;

		public Mesh sharedMesh { get { return shared; } set { shared = value; } }

		// As Unity, the first get gives this filter its own copy of a mesh it shares (or a new mesh if it has none).
		public Mesh mesh {
			get {
				if (shared == null || shared.owner != this) {
					shared = shared == null ? new Mesh() : shared.copy();
					shared.owner = this;
				}
				return shared;
			}
			set {
				shared = value;
				if (value != null) value.owner = this;
			}
		}
	}
}
