/*
 * Surrounds this object with six star panels: four turned about Y in 90-degree steps and two
 * turned about X to face up and down. The two panels turned about X are flipped on Y and Z.
 */
using UnityEngine;

public class Stars : MonoBehaviour {
	// Use this for initialization
	void Start () {
		makeStarPanel(Vector3.zero);
		makeStarPanel(new Vector3(0, 90f, 0));
		makeStarPanel(new Vector3(0, 180f, 0));
		makeStarPanel(new Vector3(0, 270f, 0));
		
		GameObject s5 = makeStarPanel(new Vector3(90f, 0, 0));
		s5.GetComponent<StarPanel>().setFlip(false, true, true);
		
		GameObject s6 = makeStarPanel(new Vector3(270f, 0, 0));
		s6.GetComponent<StarPanel>().setFlip(false, true, true);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private GameObject makeStarPanel(Vector3 rotation) {
		// Each panel is scaled by 1000 and takes this object's layer.
		GameObject child = new GameObject(string.Format("Star Panel {0}", rotation));
		child.AddComponent<SquareFace>();
		child.transform.parent = transform;
		child.transform.localScale = Vector3.one*1000;
		child.transform.Rotate(rotation);
		child.AddComponent<StarPanel>();
		child.layer = gameObject.layer;
		
		return child;
	}
}
