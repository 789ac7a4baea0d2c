using UnityEngine;

public class Facet {
	public Vertex p1;
	public Vertex p2;
	public Vertex p3;

	public Facet(Vertex p1, Vertex p2, Vertex p3) {
		this.p1 = p1;
		this.p2 = p2;
		this.p3 = p3;
	}
}

public class Vertex {
	public Vector3 v;
	public Vector2 uv;

	// The uv lays the spoke's direction round the centre (0.5, 0.5), in a frame about the core
	// normal (normal minus spoke), so a hex fan maps onto a circle of radius 0.5.
	public Vertex(Vector3 position, Vector3 normal, Vector3 spoke, int index) {
		v = position;
		Vector3 core = (normal - spoke).normalized;
		Vector3 across = Vector3.Cross(core, Mathf.Abs(core.y) < 0.9f ? Vector3.up : Vector3.right).normalized;
		Vector3 along = Vector3.Cross(core, across);
		Vector3 d = spoke.normalized;
		uv = new Vector2(0.5f + 0.5f * Vector3.Dot(d, across), 0.5f + 0.5f * Vector3.Dot(d, along));
	}
}
