using UnityEngine;

/*
	Nebula controller - generates 6 panels to create a cube, it's own Object so it can be
	a child object of a system
*/
public class Nebula : MonoBehaviour {

	// Use this for initialization
	void Start () {
		makeNebulaPanel(Vector3.zero);
		makeNebulaPanel(new Vector3(0f,90,0f));
		makeNebulaPanel(new Vector3(0f,180,0f));
		makeNebulaPanel(new Vector3(0f,270,0f));
		
		GameObject c = makeNebulaPanel(new Vector3(90f,0f,0f));
		// The top and bottom faces are flipped in Y and Z so their noise samples join the four
		// side panels.
		c.GetComponent<NebulaPanel>().setFlip(false,true,true);

		GameObject d = makeNebulaPanel(new Vector3(270f,0f,0f));
		d.GetComponent<NebulaPanel>().setFlip(false,true,true);
	}

	// Update is called once per frame
	void Update () {
		
	}

	private GameObject makeNebulaPanel( Vector3 rotation ) {
		GameObject wall = new GameObject();

		// ShellFace makes the panel two sided, so it shows from inside the cube.
		wall.AddComponent<ShellFace>();									// Two Sided

		wall.transform.Rotate(rotation);
		
		NebulaPanel nebulaPanel = wall.AddComponent<NebulaPanel>();
		nebulaPanel.avoidEdges = false;
						
		wall.layer = gameObject.layer;
		wall.transform.parent = transform;

		return wall;
	}
}
