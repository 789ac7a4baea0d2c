using UnityEngine;

/// <summary>
/// Remembers how to find a T from an object, and finds it again whenever the one held is gone.
/// </summary>
public class Beaker<T> where T : Component {
	GameObject source;
	bool inFamily;
	T held;

	public static Beaker<T> family(GameObject go) {
		return new Beaker<T> { source = go, inFamily = true };
	}

	public static Beaker<T> lineage(GameObject go) {
		return new Beaker<T> { source = go, inFamily = false };
	}

	public T component {
		get {
			if (held == null) {
				held = inFamily ? source.findInFamily<T>() : source.findInLineage<T>();
			}
			return held;
		}
	}
}
