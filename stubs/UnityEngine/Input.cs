// Stand-in of the Unity engine: Input fed by the host, mouse events, Camera and Screen.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum KeyCode { None, BackQuote, C, DownArrow, Insert, LeftAlt, O, P, R, S, T, UpArrow, W, X }

	public static class Input {
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		static HashSet<string> buttons = new HashSet<string>(), lastButtons = new HashSet<string>(), buttonsDown = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static string[] joysticks = new string[0];
		static bool click, clicked;
		static GameObject hovered;

		public static Vector3 mousePosition { get; private set; } = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

		// The host sets what is held in the next frame; a click lasts that one frame.
		public static void SetFrame(IEnumerable<KeyCode> heldKeys = null, IEnumerable<string> heldButtons = null, IDictionary<string, float> axisValues = null, Vector3? mouse = null, bool mouseClick = false) {
			keys = new HashSet<KeyCode>(heldKeys ?? new KeyCode[0]);
			buttons = new HashSet<string>(heldButtons ?? new string[0]);
			axes = new Dictionary<string, float>(axisValues ?? new Dictionary<string, float>());
			if (mouse.HasValue) mousePosition = mouse.Value;
			click = mouseClick;
		}

		public static void SetJoystickNames(params string[] names) { joysticks = names; }

		internal static void beginFrame() {
			keysDown = new HashSet<KeyCode>(keys.Except(lastKeys));
			buttonsDown = new HashSet<string>(buttons.Except(lastButtons));
			lastKeys = new HashSet<KeyCode>(keys);
			lastButtons = new HashSet<string>(buttons);
			clicked = click;
			click = false;
		}

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Unknown names give false or 0 here, where Unity throws ArgumentException for buttons and
		/// axes missing from its input settings.
		/// </summary>
		public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
		public static string[] GetJoystickNames() { return joysticks; }

		// The object under the mouse, along the main camera's ray, gets OnMouseEnter, OnMouseExit and OnMouseDown.
		internal static void mouseEvents() {
			Camera cam = Camera.main;
			GameObject under = null;
			if (cam != null && Physics.Raycast(cam.ScreenPointToRay(mousePosition), out RaycastHit hit)) under = hit.collider.gameObject;
			if (under != hovered) {
				if (hovered) hovered.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
				if (under) under.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
				hovered = under;
			}
			// No OnMouseOver, OnMouseUp or OnMouseDrag is sent, unlike Unity.
			if (clicked && under) under.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
		}
	}

	public static class Screen {
		/// <summary>
		/// A fixed 1024 by 768; Unity reports the real window size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;
		public int cullingMask = -1;

		public static Camera main { get { return Host.liveComponents<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); } }

		float focal { get { return Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

		// Perspective projection onto the screen, origin bottom left; z is the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(Screen.width / 2f + local.x * focal / local.z, Screen.height / 2f + local.y * focal / local.z, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position) {
			var local = new Vector3((position.x - Screen.width / 2f) / focal, (position.y - Screen.height / 2f) / focal, 1);
			// The ray starts at the camera itself; Unity's starts on the near clip plane.
			return new Ray(transform.position, transform.rotation * local);
		}
	}
}
