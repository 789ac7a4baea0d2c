using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Objective {

	public enum FlightGroupState { UNKNOWN, SURVIVE, DESTROYED, ARRIVED, LEFT }
	public enum Status { COMPLETE, FAILED, INPROGRESS }

	public FlightGroup flightGroup;
	public FlightGroupState state = FlightGroupState.UNKNOWN;
	public float percent = 1.0f;

	public Status status = Status.INPROGRESS;

	public void check() {
		
		// Once an objective has been 'solved' (complete or failed) we just leave it alone.
		if( status != Status.INPROGRESS ) {
			return;
		}

		if( state == FlightGroupState.DESTROYED ) {
			// totalCraft of zero makes this division produce infinity or NaN rather than throw.
			float destroyPercent = (float)flightGroup.totalDestroyed / flightGroup.totalCraft; 
			// COMPLETE is written first, but the departure check below can still overwrite it to
			// FAILED within the same call.
			if( ( destroyPercent ) >= percent ) {
				status = Status.COMPLETE;

				EventLog.addObjective(
					String.Format("Objective {0}! Flight Group {1} is {2}% {3}",EventLog.green("COMPLETE"),
						flightGroup.groupName,
						( destroyPercent ) * 100,
						EventLog.green("DESTROYED")
					),"white"
				);
			}

			float departPercent = ( (float)flightGroup.totalDeparted / flightGroup.totalCraft);
			// Fails once too many craft have left for the target to be reached: with percent 0.75
			// and 4 craft, a second departure leaves at most 0.5 destroyable.
			if( 1 - departPercent < percent ) {
				status = Status.FAILED;
				EventLog.addObjective(
					String.Format("Objective {0}! Flight Group {1} : {2}% must be {3}",EventLog.red("FAILED"),
						flightGroup.groupName,
						percent * 100,
						EventLog.green("DESTROYED")						
					),"white"
				);

			}
		}

		if( state == FlightGroupState.SURVIVE ) {
			float destroyPercent = (float)flightGroup.totalDestroyed / flightGroup.totalCraft; 
			// Strictly greater: losing exactly the allowed fraction does not fail.
			if( ( destroyPercent ) > 1 - percent ) {
				status = Status.FAILED;
				EventLog.addObjective(
					String.Format("Objective {0}! Flight Group {1} : {2}% Must {3}!",EventLog.red("FAILED"),
						flightGroup.groupName,
						percent * 100,
						EventLog.green("SURVIVE")
					),"white"
				);
				
			}

			float departPercent = ( (float)flightGroup.totalDeparted / flightGroup.totalCraft);
			// Completion counts only departed craft, so a group that stays in space never
			// completes this objective.
			if( ( departPercent ) >= percent ) {
				status = Status.COMPLETE;
				EventLog.addObjective(
					String.Format("Objective {0}! Flight Group {1} : {2}% have {3}",EventLog.green("COMPLETE"),
						flightGroup.groupName,
						percent * 100,
						EventLog.green("SURVIVED")						
					),"white"
				);
				
			}

		}
		
	}

}

/*
	NOTE: Very confusing, but FlightGroup is NOT a group of craft, but just ONE craft class
	( the design is that you will have many flight groups, and so many flight group 'representatives' defined here )
*/
public class FlightGroup : MonoBehaviour {

	public GameObject shipType = null;
	public GameObject craftController = null;
	public GameObject playerController = null;
	public Faction faction;
		
	public string groupName = "--none--";
	public int totalCraft = 1;
	public int totalGenerated = 0;
	public int totalDestroyed = 0;
	public int totalDeparted = 0;

	public int waveSize = 1;
	public float waveDelay = 5;
	public float initialDelay = 15;
	public bool indigenous = false;

	public Course course;
	
	public List<Objective> objectives = new List<Objective>();
		
	protected List<Craft> _craft = new List<Craft>();

	public SharedIntelligence intelligence = new SharedIntelligence();

	/*
		Draw gizmos - makes it easy to identify in the editor
	*/
	void OnDrawGizmos() {		

		Gizmos.color = new Color(0.4f,0.2f,0.7f,1.0f);
		Gizmos.DrawIcon(transform.position,"flightgroup_icon.png",false);
	}	

	public Venue originationVenue;

	/*
		Generate ships at an interval
	*/
	void Start() {
		
		// originationVenue must be assigned before Start, or this line throws.
		transform.parent = originationVenue.transform;

		// CONVENIENCE - Use GameManager's chosen ship as a default; if none is there pick Falcon.
		// NOTE: This is to make development easier, in the future we'll need to load an actual Ship
		// class with stats from a ship XML instead.
		if( playerController && !shipType ) {
			string chosenShip = "Falcon";
		
			// An empty chosenShip keeps the "Falcon" default.
			if( GameManager.instance && GameManager.instance.chosenShip != string.Empty ) {
				chosenShip = GameManager.instance.chosenShip;
			}
		
			shipType = Resources.Load(chosenShip) as GameObject;
		}

		StartCoroutine( generateCraft() );
		StartCoroutine( checkObjectives() );		
		StartCoroutine( updateIntelligence() );
	}

	IEnumerator checkObjectives() {
		while(true) {

			foreach( Objective objective in objectives ) {
				objective.check();
			}	

			yield return new WaitForSeconds(0.75f);
		}		
	}

	IEnumerator updateIntelligence() {
		while(true) {
			
			// Targets are rebuilt from scratch every 0.75 s, so destroyed craft drop out without
			// being removed one by one.
			intelligence.clearObjectives();

			foreach( Objective objective in objectives ) {
				if( objective.state == Objective.FlightGroupState.DESTROYED ) {

					foreach( Craft craft in objective.flightGroup.getCraft() ) {
						intelligence.addObjective( craft );
					}
				}else if( objective.state == Objective.FlightGroupState.SURVIVE ) {
	
					foreach( Craft craft in objective.flightGroup.getCraft() ) {
						// This per-craft damager tally is built and then dropped; nothing is
						// handed to intelligence from it.
						Dictionary<Craft,float> damagers = new Dictionary<Craft,float>(); 

						foreach( DamageEvent de in craft.damageHistory ) {
							if( de.originator == null ) {
								continue;
							
							}
							if( !damagers.ContainsKey(de.originator) ) {
								damagers[de.originator] = 0f;
							}

							damagers[de.originator] += de.damage;
						}
					}
				}
			}

			yield return new WaitForSeconds(0.75f);
		}			
	}

	/*
		Called when the crafts are destroyed
	*/
	public void notifyDestruction( GameObject g, GameObject player = null ) {
		// Don't bother trying to intercept this guy
		intelligence.removeTracker( g.GetComponent<Craft>().id );

		// Remove from our list
		_craft.Remove( g.GetComponent<Craft>() );
		// This counts even when g was not in _craft, as Remove just returns false.
		totalDestroyed++;	

		if( player ) {

			// The old craft is destroyed here (the hero)
			Destroy(player);

			// With no craft left there is no ship to hand the player to, so control ends with the
			// old ship.
			if( _craft.Count == 0 ) {
				return;
			}
		
			// Control passes to the oldest surviving craft in the list.
			GameObject ship = _craft[0].gameObject;
			Cockpit cockpit = ship.GetComponentInChildren<Cockpit>();

			if( cockpit ) {
				addPlayerController( cockpit, ship, _craft[0] );									
			}

			//
			// Each ship has a manual AI separate from auto pilot; here we find it (since the AI Script
			// is clearly attached) and turn it off
			PyBehaviour pyb = ship.GetComponentInChildren<PyBehaviour>();
			if( pyb ) {
				pyb.gameObject.SetActive(false);
			}

			originationVenue.add( ship );
		}
	}

	public void notifyDeparture( GameObject g ) {
		// Don't bother trying to intercept this guy
		intelligence.removeTracker( g.GetComponent<Craft>().id );

		// Remove from our list
		_craft.Remove( g.GetComponent<Craft>() );
		totalDeparted++;
	}

	/*
		Generate craft coroutine
	*/	
	IEnumerator generateCraft() {
		// Spawning waits until the venue exists and reports prepared, checking once a second.
		while( (!originationVenue) || (! originationVenue.prepared ) ) {	// Wait for the space to finish generation
			yield return new WaitForSeconds(1.0f);			
		}
	
		if( !indigenous && playerController == null ) {	// Initial hold time is only for flightgroups without the player
			yield return new WaitForSeconds(initialDelay);
		}

	        while( (totalCraft - totalGenerated)  > 0 ) {	
			// If a generation round has complete, wait till another batch should queue up
			
			// Clean up the craft list periodically	
			for(int i = 0; i < _craft.Count; i++) {
				if( _craft[i] == null ) {
					_craft.RemoveAt(i--);
				}
			}

			// A new wave spawns only after every craft of the last wave is gone.
			if( _craft.Count == 0 ) {	
				if( ! indigenous && playerController == null ) {	// Don't stagger indigenous generation; and don't stagger when this flightgroup has a player
					yield return new WaitForSeconds(waveDelay);
				}
				
	      		// The last wave is cut to what is left: 7 total with waves of 3 gives 3, 3, 1.
	      		int generate = Mathf.Min( (totalCraft - totalGenerated) , waveSize );

				Vector3 offset = new Vector3(0f,0f,0f); 

				// Spawn a few at a random location around the origin
		        	for(int i = 0; i < generate; i++ ) {
		                       	// Each ship in a wave sits a further (-45,-20,-20) from the one
		                       	// before, so they don't spawn inside each other.
		                       	GameObject newShip = Instantiate(shipType,transform.localPosition + offset, Quaternion.identity) as GameObject;

					// Forceful hydration; this is a prefab with holes in it sometimes
					// i.e. child objects.
                           		foreach( PrefabPhantom phantom in newShip.GetComponentsInChildren<PrefabPhantom>() ) {
						phantom.rehydrate();
              		      		}

					newShip.name = shipType.name;
                   	
					Cockpit cockpit = newShip.GetComponentInChildren<Cockpit>();

					// Load the proper steering class
					GameObject controller = new GameObject("Steering");
					// Assumes every ship prefab has a Cockpit child; without one this throws.
					controller.transform.parent = cockpit.transform;
					controller.transform.localPosition = Vector3.zero;
					PyBehaviour pyb = controller.AddComponent<PyBehaviour>();
					pyb.className = "AIController";

					offset += new Vector3(-45f,-20f,-20f);

					Craft craftActual = newShip.GetComponent<Craft>();
					if( craftActual == null ) {
						craftActual = newShip.AddComponent<Craft>();
					}

					craftActual.name = groupName;
					// Numbering starts at 1 and runs over the whole group, not per wave: "Red 4"
					// is the fourth craft generated.
					if( totalCraft > 1) {
						craftActual.name = string.Format("{0} {1}",groupName,totalGenerated + 1);
					}
					craftActual.faction = faction;					
					totalGenerated++;

					_craft.Add(craftActual);

					craftActual.flightGroup = this;
				
                    			// Replace the first generated with a player
                    			if( i == 0 && playerController) {
						// Disable the Auto Pilot Controller
						controller.SetActive(false);

						addPlayerController( cockpit, newShip, craftActual );

						
						Player player = newShip.GetComponentInChildren<Player>();
						player.travel( originationVenue.name );
					}else {
						// Add craft to the parent venue
		                         	originationVenue.addCraft( craftActual );
					
						// Broadcast craft arriving if they're ships
						originationVenue.gameObject.BroadcastMessage("craftArrived",newShip);
					}					

					// Spawns are 0.1 s apart so a wave arrives over several frames.
					yield return new WaitForSeconds(0.1f);
       	      			}

				// Nice extra message in the event log
				if( ! indigenous && playerController == null ) {
					EventLog.addTactical(String.Format("{0} new {1} have arrived!",generate,faction.getWithColor(shipType.gameObject.name)),"gray");
				}
			}

			// Also sets how often the empty-list check and null clean-up run.
			yield return new WaitForSeconds(3.0f);
        	}        		
	}

	protected void addPlayerController ( Cockpit c, GameObject ship, Craft craft) {
		GameObject controller = Instantiate(playerController,Vector3.zero,Quaternion.identity) as GameObject;
		controller.transform.parent = c.transform;
		controller.transform.localPosition = Vector3.zero;
		controller.transform.localRotation = Quaternion.identity;		
		
		
		// Set controller
		craft.player = controller;
	}
	
	public List<Craft> getCraft() {
		return _craft;
	}
}
