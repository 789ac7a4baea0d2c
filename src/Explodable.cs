/*
 * Finds its Venue lazily from Update. On explode, it spawns each assigned flash, shrapnel and fire
 * prefab at its position as venue residents, then destroys its game object.
 */
using UnityEngine;

public class Explodable : MonoBehaviour {

	public GameObject shrapnel;
	public GameObject fire;
	public GameObject flash;

	Venue venue;

	void Update () {
		if (!venue){
			venue = gameObject.findInLineage<Venue>();
		}
	
	}

	public void explode(){
		if (flash!=null){
			venue.addResident(Instantiate(flash, gameObject.transform.position, Quaternion.identity) as GameObject);
		}
		if (shrapnel!=null){
			venue.addResident( Instantiate(shrapnel, gameObject.transform.position, Quaternion.identity) as GameObject );
		}
		if (fire!=null){
			venue.addResident( Instantiate(fire, gameObject.transform.position, Quaternion.identity) as GameObject );
		}
		Destroy(gameObject);
	}
}
