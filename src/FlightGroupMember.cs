using UnityEngine;

/*
	Lightweight Script (could just directly use FlightGroup) to recognize when a flight group's
        craft is destroyed
*/
public class FlightGroupMember : MonoBehaviour {

	public FlightGroup flightGroup;
	public GameObject player;

	void OnDestroy() {
		// Hackedy hack
		flightGroup.notifyDestruction(gameObject, player);
	}

	public SharedIntelligence getIntelligence() {
		return flightGroup.intelligence;
	}
}
