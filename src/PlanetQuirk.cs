using UnityEngine;
using System;
using System.Collections.Generic;

/// Class for dealing with creating layered, noised meshes for planetary bodies
public class PlanetQuirk : MonoBehaviour {
	public Vector3 coreNormal;
	
	public bool dirty = true;
	public int levels = 2;
	
	private List<Vector3> lvertices = new List<Vector3>();
	private List<Vector2> luv = new List<Vector2>();
	private List<int> ltriangles = new List<int>();
	
	void Start () {
	}
	
	void Update () {
		if(dirty) {
			createMesh();
			dirty = false;
		}
	}
	
	/// <summary>
	/// Builds a hexagonal fan of six triangles around coreNormal, each split in four per level.
	/// </summary>
	protected void createMesh() {
		// Angle must be a factor of 360 / 60 (chained hexes...)
		float angle = 30;
		
		// Six points, same distance (angle) from core vector
		List<Facet> facets = new List<Facet>();
		
		Vector3 spoke = Vector3.zero;
		Vertex c = new Vertex(coreNormal, coreNormal, spoke, -1);
		
		// The cross product gives a spoke perpendicular to the core, scaled to length "angle"
		// times the sine between the two vectors. The random direction sets the hexagon's
		// rotation.
		spoke = Vector3.Cross(coreNormal.normalized, UnityEngine.Random.onUnitSphere)*angle;
		Vertex v1 = new Vertex(coreNormal+spoke, (coreNormal+spoke), spoke, -1);
		
		// Each 60-degree turn about the core advances the spoke to the next hexagon corner. Six
		// turns close the ring.
		spoke = Quaternion.AngleAxis(60, coreNormal) * spoke;
		Vertex v2 = new Vertex(coreNormal+spoke, (coreNormal+spoke), spoke, -1);
		
		spoke = Quaternion.AngleAxis(60, coreNormal) * spoke;
		Vertex v3 = new Vertex(coreNormal+spoke, (coreNormal+spoke), spoke, -1);
		
		spoke = Quaternion.AngleAxis(60, coreNormal) * spoke;
		Vertex v4 = new Vertex(coreNormal+spoke, (coreNormal+spoke), spoke, -1);
		
		spoke = Quaternion.AngleAxis(60, coreNormal) * spoke;
		Vertex v5 = new Vertex(coreNormal+spoke, (coreNormal+spoke), spoke, -1);
		
		spoke = Quaternion.AngleAxis(60, coreNormal) * spoke;
		Vertex v6 = new Vertex(coreNormal+spoke, (coreNormal+spoke), spoke, -1);
		
		// Every facet shares the centre vertex, and the last facet wraps from v6 back to v1.
		facets.Add(new Facet(c, v1, v2));
		facets.Add(new Facet(c, v2, v3));
		facets.Add(new Facet(c, v3, v4));
		facets.Add(new Facet(c, v4, v5));
		facets.Add(new Facet(c, v5, v6));
		facets.Add(new Facet(c, v6, v1));

		Mesh mesh = new Mesh();
		
		// Vertices, UVs and triangles are appended to member lists, emptied first so a rebuild
		// does not keep the last mesh.
		lvertices.Clear();
		luv.Clear();
		ltriangles.Clear();
		_addFacets(facets, levels);
		
		mesh.vertices = lvertices.ToArray();
		mesh.uv = luv.ToArray();
		mesh.triangles = ltriangles.ToArray();

		mesh.RecalculateNormals();
		mesh.Optimize();	
		
		MeshFilter mf = null;;
		// A MeshFilter is added only together with a new MeshRenderer. The other branch expects
		// one to exist already.
		if(!gameObject.GetComponent<MeshRenderer>()) {
			gameObject.AddComponent<MeshRenderer>();
			mf = gameObject.AddComponent<MeshFilter>();
		} else {
			mf = gameObject.GetComponent<MeshFilter>();
		}
		
		mf.sharedMesh = mesh;
		mesh.RecalculateBounds();
	}
	
	/// <summary>
	/// At depth 0, each facet adds three vertices that are never shared, so the triangle indices
	/// simply count upward.
	/// </summary>
	protected void _addFacets(List<Facet> facets, int depth = 0) {
		// don't be below 0
		if(depth < 0) {
			return;
		}
		
		// on base, just add the darn thing
		if(depth == 0) {
			foreach(Facet facet in facets) {
				lvertices.Add(facet.p1.v);
				luv.Add(facet.p1.uv);
				ltriangles.Add((lvertices.Count-1));
				
				lvertices.Add(facet.p2.v);
				luv.Add(facet.p2.uv);
				ltriangles.Add((lvertices.Count-1));
				
				lvertices.Add(facet.p3.v);
				luv.Add(facet.p3.uv);
				ltriangles.Add((lvertices.Count-1));
			}
		}
		else {
			// Each facet splits into its three corner triangles and the middle one, keeping its winding
			List<Facet> split = new List<Facet>();
			foreach(Facet facet in facets) {
				Vertex a = _midpoint(facet.p1, facet.p2);
				Vertex b = _midpoint(facet.p2, facet.p3);
				Vertex c = _midpoint(facet.p3, facet.p1);
				
				split.Add(new Facet(facet.p1, a, c));
				split.Add(new Facet(a, facet.p2, b));
				split.Add(new Facet(c, b, facet.p3));
				split.Add(new Facet(a, b, c));
			}
			_addFacets(split, depth-1);
		}
	}
	
	protected Vertex _midpoint(Vertex p1, Vertex p2) {
		Vector3 m = (p1.v + p2.v) * 0.5f;
		return new Vertex(m, m, m - coreNormal, -1);
	}
}
