using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Player : MonoBehaviour {
	public static Player instance = null;
	public Beaker<Camera> playerCamera;
	
	void Awake () {
        playerCamera = Beaker<Camera>.family(gameObject);
	}
	void Start () {
		
		// Only one Player stays active. The previous one is deactivated when a new one starts.
		if(instance) {
			instance.gameObject.SetActive(false);
		}
		instance = this;
		
		venueChange();
	}
	
	// Update is called once per frame
	void Update () {
        if (playerCamera.component)
            playerCamera.component.enabled = true;
	}
	
	public void venueChange() {
		if (playerCamera.component)
			playerCamera.component.enabled = true;
	}
	
	public void travel(string venueName) {
		StartCoroutine(travelToVenue(venueName));
	}
	
	private IEnumerator travelToVenue(string venueName) {
		// The craft is looked up before the venue changes, so it can be moved into the new venue.
		Craft craft = gameObject.findInLineage<Craft>();
		
		// Unreachable venue :(
		if(!Venue.venues.ContainsKey(venueName)) {
			EventLog.addTactical(String.Format("{0} is unreachable!", venueName), "gray");
			yield break;
		}
		
		// Get the venue ready
		Venue venue = Venue.venues[venueName];
		// Travel waits until the destination's planets have finished generating.
		while(!venue.prepared) {
			// waiting for the planets to generate
			yield return new WaitForSeconds(0.1F);
		}
		
		// Throw us into whatever universe they wanted
		Venue.changeVenue(venueName);
		
		// Add our ship to the proper venue, then see if our camera is available now
		Venue.venues[venueName].addCraft(craft);
		
		// The camera may not exist until the venue change, so travel polls until it appears.
		while(playerCamera.component == null) {
			// waiting for the camera
			yield return new WaitForSeconds(0.1F);
		}
		
		// It is! rock on
		playerCamera.component.enabled = true;
		
		yield return true;
	}
}
