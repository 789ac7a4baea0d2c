using UnityEngine;

/// <summary>
/// A texture on the HUD, centred on a screen point (y up) and turned to face a direction.
/// </summary>
public class ScreenTexture {
	public Color color = Color.white;
	public Vector2 position;

	Texture texture;
	Vector2 size;
	float angle;

	public static ScreenTexture create(Texture texture, Vector2 size) {
		ScreenTexture st = new ScreenTexture();
		st.texture = texture;
		st.size = size;
		if (size.x < 0 && size.y < 0 && texture != null) {
			st.size = new Vector2(texture.width, texture.height);
		}
		return st;
	}

	public static ScreenTexture create(string resourceName, Vector2 size) {
		return create(Resources.Load(resourceName) as Texture, size);
	}

	public void updatePosition(Vector2 screenPoint) {
		position = screenPoint;
	}

	public void updatePositionCenterRelative(Vector2 offset) {
		position = new Vector2(Screen.width / 2f, Screen.height / 2f) + offset;
	}

	// Degrees clockwise from up, the way the texture itself points.
	public void faceDirection(Vector2 direction) {
		angle = Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg;
	}

	public void draw() {
		if (texture == null) return;
		Vector2 centre = new Vector2(position.x, Screen.height - position.y);
		Matrix4x4 matrix = GUI.matrix;
		Color tint = GUI.color;
		GUIUtility.RotateAroundPivot(angle, centre);
		GUI.color = color;
		GUI.DrawTexture(new Rect(centre.x - size.x / 2f, centre.y - size.y / 2f, size.x, size.y), texture);
		GUI.color = tint;
		GUI.matrix = matrix;
	}
}
