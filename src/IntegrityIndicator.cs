using UnityEngine;

/// <summary>
/// Shows on the HUD how whole its object is: its texture over the object, tinted by integrity.
/// </summary>
public class IntegrityIndicator : MonoBehaviour {
	public float integrity = 1f;
	public ColorSequence seq = redToGreen();

	Texture texture;
	float size;

	static ColorSequence redToGreen() {
		ColorSequence s = new ColorSequence();
		s.addColor(0f, Color.red);
		s.addColor(1f, Color.green);
		return s;
	}

	// size is in world units, so the mark shrinks with distance like its object.
	public void init(Texture texture, float size) {
		this.texture = texture;
		this.size = size;
	}

	void OnGUI() {
		Camera cam = Camera.main;
		if (texture == null || cam == null) return;
		Vector3 p = cam.WorldToScreenPoint(transform.position);
		if (p.z <= 0f) return;
		Vector3 edge = cam.WorldToScreenPoint(transform.position + cam.transform.up * size);
		float pixels = ((Vector2)edge - (Vector2)p).magnitude;
		Color tint = GUI.color;
		GUI.color = seq.getColor(integrity);
		GUI.DrawTexture(new Rect(p.x - pixels / 2f, Screen.height - p.y - pixels / 2f, pixels, pixels), texture);
		GUI.color = tint;
	}
}
