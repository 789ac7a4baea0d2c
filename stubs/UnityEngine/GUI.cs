// Stand-in of the Unity engine: the immediate-mode GUI and gizmos keep their state; nothing is drawn.
namespace UnityEngine {
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState {
		public Color textColor = Color.black;
	}

	public class GUIStyle {
		public Font font;
		public int fontSize;
		public bool richText;
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
	}

	public static class GUI {
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>
		/// Unity draws these in OnGUI, but here both ignore their arguments and draw nothing.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUIUtility {
		// Turns what is drawn next by angle degrees (clockwise on screen) around the pivot.
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) {
			GUI.matrix = Matrix4x4.TRS(pivotPoint, Quaternion.Euler(0f, 0f, angle), Vector3.one)
				* Matrix4x4.TRS(-(Vector3)pivotPoint, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public static class Gizmos {
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>
		/// Unity draws these gizmos in the scene view, but every one here is empty.
		/// </summary>
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawRay(Ray r) { }
		public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect) { }
	}
}
