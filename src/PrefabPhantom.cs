using UnityEngine;

// Stands in a ship prefab for a child prefab; rehydrate swaps in the real thing.
public class PrefabPhantom : MonoBehaviour {
	public GameObject prefab;

	public void rehydrate() {
		GameObject copy = Instantiate(prefab) as GameObject;
		copy.transform.parent = transform.parent;
		copy.transform.localPosition = transform.localPosition;
		copy.transform.localRotation = transform.localRotation;
		Destroy(gameObject);
	}
}
