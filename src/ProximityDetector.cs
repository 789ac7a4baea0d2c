using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Detects other craft that are near.
/// </summary>
class ProximityDetector: MonoBehaviour
{
	protected Craft myCraft;
	public float outerRadius = 300;

	public float outerFrequency = 1f;

	// The closest distance that another craft should come near us...
	public float minimumSafeDistance = 100;

	// this is the sqr of the preferredBuffer, because sqr distances are cheap.
	// everything else is expensive.
	protected float tooCloseSquared = 100;
	public float preferredBuffer=50;

	public float checkFrequency = 1f;
	public float measureFrequency = 0.1f;

	// the set of things that are near us... 
	protected HashSet<Craft> near = new HashSet<Craft>();


	void Start(){
		// Squared once here so the distance check needs no square root. A buffer of 50 gives 2500.
		tooCloseSquared = preferredBuffer * preferredBuffer;
		myCraft = gameObject.findInLineage<Craft>();
		// Three loops run on their own intervals, and each stops once the object is inactive.
		StartCoroutine( avoidCollision() );
		StartCoroutine( detectNearby() );
		StartCoroutine( measureAndNotify() );
	}

	// occasianally check for impending collisions...
	System.Collections.IEnumerator avoidCollision(){
		while(gameObject.activeSelf){
			RaycastHit hit;
			
			// The ray starts 3 units ahead of the detector, so anything closer than that is not
			// hit.
			if ( Physics.Raycast(transform.position + transform.forward*3, transform.forward, out hit, minimumSafeDistance) ){
				if (hit.distance <= minimumSafeDistance){
					myCraft.BroadcastMessage("proximityAlert", hit.collider.gameObject, SendMessageOptions.DontRequireReceiver);
				}
			}
			yield return new WaitForSeconds( checkFrequency );
		}
	}


	// decide if anybody is too close:
	System.Collections.IEnumerator measureAndNotify(){

		while(gameObject.activeSelf){
			foreach(Craft c in near){
				// Near is only rebuilt every outerFrequency seconds, so destroyed craft can sit in
				// it until then. Unity's null check skips them.
				if (c == null) continue;
				Vector3 toOtherCraft = c.transform.position - transform.position;
				if ( toOtherCraft.sqrMagnitude <=tooCloseSquared ){
					myCraft.BroadcastMessage("proximityAlert", c.gameObject, SendMessageOptions.DontRequireReceiver);

				}
			}
			yield return new WaitForSeconds( measureFrequency );
		}

	}

	/// <summary>
	/// Detects what craft are near us.
	/// </summary>
	/// <returns>The nearby.</returns>
	System.Collections.IEnumerator detectNearby(){

		while(gameObject.activeSelf){

			Collider[] contacts = Physics.OverlapSphere(transform.position, outerRadius);
			// Rebuilt from scratch each pass, so a craft leaving outerRadius drops out at the next
			// scan.
			near.Clear();
			foreach(var c in contacts){
				// Only colliders carrying a Fragment count. The HashSet keeps one entry even when
				// several fragments of one craft overlap.
				if ( c.gameObject.GetComponent<Fragment>()){
					var craft = c.gameObject.findInLineage<Craft>();
					if (craft != null && craft != myCraft )
						near.Add( craft );
				}
			}
			yield return new WaitForSeconds( outerFrequency );
		}

	}




}
