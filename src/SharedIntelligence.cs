using UnityEngine;
using System.Collections.Generic;

/// A pool of info ("Shared Intelligence") for a given team, for instance keeping track of which ship has selected
/// you as it's target.
public class SharedIntelligence {
	/// List of which craft are targeted by id's of our targeting craft
	protected Dictionary<int, HashSet<int>> targeted = new Dictionary<int, HashSet<int>>();
	
	/// List of craft each of our homing weapons are targeted on
	protected Dictionary<GameObject, HashSet<GameObject>> homing = new Dictionary<GameObject, HashSet<GameObject>>();
	
	// And the knowledge of what's targeted and current threats (within firing range)
	protected List<Craft> objectiveCraft = new List<Craft>();
	protected List<Craft> threatCraft = new List<Craft>();

	/// Declare that a given craft has targeted another in the system
	public void setTarget(int targetId, int myId) {
		// Target sets are created on first use. Removing entries never deletes a set, so an empty
		// set can remain.
		if(!targeted.ContainsKey(targetId)) {
			targeted[targetId] = new HashSet<int>();			
		}
		targeted[targetId].Add(myId);
	}
	
	/// Remove a taregted entry (probably involves a call to removeCraftTracker elsewhere for thingt)
	public void removeTarget(int targetId, int myId) {
		if(!targeted.ContainsKey(targetId)) {
			return;
		}
		targeted[targetId].Remove(myId);
	}
	
	/// Remove a tracker for all things it was targeting
	public void removeTracker(int myId) {
		// Removes this tracker from every target's set.
		foreach(KeyValuePair<int, HashSet<int>> kvp in targeted) {
			kvp.Value.Remove(myId);
		}
	}
	
	/// See how many items are targeted
	public int countTargeted(int targetId) {
		// A target that has never been set counts as 0, not as an error.
		if (targeted.ContainsKey(targetId)) {
			return targeted[targetId].Count;
		}
		return 0;
	}
	
	/// Homing tracking
	public void addHoming(GameObject target, GameObject homer) {
		if(!homing.ContainsKey(target)) {
			homing[target] = new HashSet<GameObject>();			
		}
		homing[target].Add(homer);
	}
	
	public bool removeHoming(GameObject homer) {
		bool found = false;
		foreach(KeyValuePair<GameObject, HashSet<GameObject>> kvp in homing) {
			found = kvp.Value.Remove(homer) || found;
		}
		return found;
	}
	
	public int countHoming(GameObject target) {
		if (homing.ContainsKey(target)) {
			return homing[target].Count;
		}
		return 0;
	}
	
	/// <summary>
	/// Returns the live set, so callers' changes affect this pool. Returns null when the target is
	/// unknown.
	/// </summary>
	public HashSet<GameObject> getHoming(GameObject target) {
		if (homing.ContainsKey(target)) {
			return homing[target];
		}
		return null;
	}
	
	// Knowledge of what craft are objectives
	public void clearObjectives() {
		objectiveCraft.Clear();
	}
	
	public void addObjective(Craft c) {
		objectiveCraft.Add(c);
	}
	
	/// <summary>
	/// Returns the live list, which clearObjectives empties in place.
	/// </summary>
	public List<Craft> getObjectives() {
		return objectiveCraft;
	}
	
	// Knowledge of current craft threats
	public void clearThreats() {
		threatCraft.Clear();
	}
	
	public void addThreat(Craft c) {
		threatCraft.Add(c);
	}
	
	public List<Craft> getThreats() {
		return threatCraft;
	}
}
