/*
 * Makes a ship on a selection screen that the mouse can click. At start it adds a radius-6 sphere
 * collider so mouse events register, puts an active copy of shipType at its centre, and takes the
 * prefab's name as the label. It spins about the world up axis and shows the name while hovered. A
 * click sends that name to GameManager.instance.chooseShip.
 */
using UnityEngine;

public class DemoSpin : MonoBehaviour {
	public float speed = 2f;
	public string craft = "-none-";
	public Font labelFont;

	public GameObject shipType;

	private bool drawLabel = false;
	public Vector3 textLocation;
	private GUIStyle style;

	// Use this for initialization
	void Start () {
		SphereCollider col = gameObject.AddComponent<SphereCollider>();
		col.radius = 6f;
		craft = shipType.name;

		GameObject model = Instantiate(shipType, Vector3.zero, Quaternion.identity) as GameObject;
		model.transform.parent = transform;
		model.transform.localPosition = Vector3.zero;
		model.SetActive(true);

		style = new GUIStyle();
		style.font = labelFont;
		style.fontSize = 20;
		style.richText = true;
		style.normal.textColor = Color.white;
		style.alignment = TextAnchor.MiddleCenter;

		// The screen position is computed only once, at start. Only its x is used: the label's y
		// is fixed 50 px above the bottom of the screen.
		textLocation = Camera.main.WorldToScreenPoint(transform.position);
	}
	
	// Update is called once per frame
	void Update () {
		transform.RotateAround(transform.position, Vector3.up, speed * Time.deltaTime);
	}

	private void OnGUI() {
		if (!drawLabel) { return; }
		GUI.Label(new Rect(textLocation.x, Screen.height - 50, 0, 0), craft, style);
	}

	private void OnMouseEnter() {
		drawLabel = true;
	}

	private void OnMouseDown() {
		GameManager.instance.chooseShip(craft);
	}

	private void OnMouseExit() {
		drawLabel = false;
	}
}
