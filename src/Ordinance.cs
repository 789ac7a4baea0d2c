/*
 * Pools fired rounds by prefab name in static dictionaries shared by all instances. Get reuses the
 * first parked object with that name, or else instantiates a new one, and then broadcasts
 * "activate". activate spawns the optional discharge effect and sets the lifetime. Update counts
 * the lifetime down, and deactivate parks the object in recycleBin. Before that, homing rounds are
 * removed from the originator's flight group.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ordinance : MonoBehaviour {
	public Craft originator;
	public float rangeInMeters = 2000f;
	protected float timeToLive = 3.0f;
	public bool inheritMomentum = true;
	public Discharge discharge;

	public Venue venue;

	protected static Dictionary<string, List<GameObject>> recycleBin = new Dictionary<string, List<GameObject>>();

	protected static Dictionary<string, GameObject> prefabRegistry = new Dictionary<string, GameObject>();

	// Use this for initialization
	void Start () {
	}

	void Update () {
		timeToLive -= Time.deltaTime;
		if (timeToLive <= 0) {
			deactivate();
		}
	}

	public float range() {
		return rangeInMeters;
	}

	private void activate() {
		if (discharge) {
			Discharge d = Instantiate(discharge, transform.position + transform.forward, transform.rotation) as Discharge;
			if (venue) venue.addResident(d.gameObject);
		}
		// Lifetime is range divided by speed. For example, 2000 m at 500 m/s gives 4 s before
		// deactivate runs.
		timeToLive = rangeInMeters / GetComponent<Propulsion>().velocity;
	}

	public void deactivate () {
		if (gameObject.GetComponentInChildren<TargetLocked>() != null) {
			if (!originator.flightGroup.intelligence.removeHoming(gameObject)) {
				Debug.LogWarning("I wasn't removed from homing!!!");
			}
		}

		// The pool is keyed by the object's name, so every copy of one prefab shares one list.
		if (!recycleBin.ContainsKey(name)) {
			recycleBin[name] = new List<GameObject>();
		}
		recycleBin[name].Add(gameObject);
		gameObject.SetActive(false);
	}

	// A pooled round destroyed with its scene is not handed out again.
	void OnDestroy() {
		if (recycleBin.ContainsKey(name)) {
			recycleBin[name].Remove(gameObject);
		}
	}

	public static GameObject Get(GameObject prefabParent, Vector3 position, Quaternion rotation) {
		prefabRegistry[prefabParent.name] = prefabParent;
		GameObject retVal = null;
		if (recycleBin.ContainsKey(prefabParent.name) && recycleBin[prefabParent.name].Count > 0) {
			retVal = recycleBin[prefabParent.name][0];
			recycleBin[prefabParent.name].RemoveAt(0);
			retVal.transform.position = position;
			retVal.transform.rotation = rotation;
			retVal.SetActive(true);
		}

		if (retVal == null) {
			retVal = Instantiate(prefabParent, position, rotation) as GameObject;
			// Unity's Instantiate appends "(Clone)" to the name. Resetting it lets deactivate and
			// OnDestroy file this object under the same key that Get looks up.
			retVal.name = prefabParent.name;
		}

		retVal.BroadcastMessage("activate", SendMessageOptions.DontRequireReceiver);

		return retVal;
	}
}
