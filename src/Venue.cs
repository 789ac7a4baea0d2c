using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One star system of the scene: its craft, its rounds and effects, and its sky.
/// </summary>
public class Venue : MonoBehaviour {
	public class Complex {
		public int near;
		public int far;
	}

	public static Dictionary<string, Venue> venues = new Dictionary<string, Venue>();
	static int venueCount = 0;

	public Complex complex;
	public SortedDictionary<int, Craft> registry = new SortedDictionary<int, Craft>();

	void Awake() {
		// Layers 8..31 are free for venues: twelve pairs, reused past the twelfth venue.
		int k = venueCount++ % 12;
		complex = new Complex { near = 8 + 2 * k, far = 9 + 2 * k };
		venues[gameObject.name] = this;
	}

	void OnDestroy() {
		Venue v;
		if (venues.TryGetValue(gameObject.name, out v) && v == this) {
			venues.Remove(gameObject.name);
		}
	}

	public bool prepared {
		get {
			Caelus caelus = GetComponentInChildren<Caelus>();
			return caelus != null && caelus.prepared;
		}
	}

	public Craft lookUp(int id) {
		Craft craft;
		if (registry.TryGetValue(id, out craft) && craft != null) {
			return craft;
		}
		return null;
	}

	// Zero means no craft: after(0) is the first id and before(0) the last.
	public int after(int id) {
		if (registry.Count == 0) return 0;
		if (id != 0) {
			foreach (int key in registry.Keys) {
				if (key > id) return key;
			}
		}
		return registry.Keys.First();
	}

	public int before(int id) {
		if (registry.Count == 0) return 0;
		if (id != 0) {
			foreach (int key in registry.Keys.Reverse()) {
				if (key < id) return key;
			}
		}
		return registry.Keys.Last();
	}

	public void addCraft(Craft craft) {
		if (craft.venue != null) {
			craft.venue.removeCraft(craft);
		}
		add(craft.gameObject);
		registry[craft.id] = craft;
		craft.gameObject.BroadcastMessage("venueChange", SendMessageOptions.DontRequireReceiver);
	}

	public void removeCraft(Craft craft) {
		registry.Remove(craft.id);
	}

	public void add(GameObject go) {
		addResident(go);
	}

	public void addResident(GameObject go) {
		go.transform.parent = transform;
		ComponentUtil.setLayerRecursively(go, complex.near);
	}

	void craftArrived(GameObject ship) {
		EntityTracker.register(ship);
	}

	public static void changeVenue(string name) {
		foreach (KeyValuePair<string, Venue> kv in venues) {
			Caelus caelus = kv.Value.GetComponentInChildren<Caelus>();
			// A Caelus still building has no camera yet; it starts switched off anyway.
			if (caelus != null && caelus.distantCamera != null) {
				caelus.enableCamera(kv.Key == name);
			}
		}
	}
}
