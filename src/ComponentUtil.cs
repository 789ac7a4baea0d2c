using UnityEngine;

public static class ComponentUtil {
	// The T on the object or on its nearest ancestor that has one.
	public static T findInLineage<T>(this GameObject go) where T : Component {
		for (Transform t = go.transform; t != null; t = t.parent) {
			T found = t.GetComponent<T>();
			if (found != null) return found;
		}
		return null;
	}

	// The T on the object or below it, else below each ancestor in turn: the nearest relative.
	public static T findInFamily<T>(this GameObject go) where T : Component {
		for (Transform t = go.transform; t != null; t = t.parent) {
			T found = t.GetComponentInChildren<T>();
			if (found != null) return found;
		}
		return null;
	}

	public static void setLayerRecursively(GameObject go, int layer) {
		foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) {
			t.gameObject.layer = layer;
		}
	}
}
