/*
 * Ties a game object to its Venue, faction and flight group, and gives it power components and a
 * proximity detector child. It collects damage and proximity messages that other components
 * broadcast into it and re-raises them as events. Update charges storage from the source each
 * frame. When destroyed, it logs the loss, tells the flight group and removes itself from the
 * venue; craftExplode first breaks it into flying fragments.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Represents a body in a Venue, can make controllable craft, or static "super structures".
/// </summary>
public class Craft : MonoBehaviour {

	public Venue venue;

	public PowerSource powerSource;
	public PowerStorage powerStorage;

	public FlightGroup flightGroup;

	public GameObject player;

	public Faction faction;
	public Displacement displacement = Displacement.SMALL;

	protected int _id;

	public enum Displacement{
		TINY, SMALL, MEDIUM, LARGE, HUGE
	}

	public List<DamageEvent> damageHistory = new List<DamageEvent>();

	public delegate void DamageHappened(DamageEvent d);
	public event DamageHappened damageEvent;

	public delegate void ProximityHappened(GameObject go);
	public event ProximityHappened proximityEvent;

	// Use this for initialization
	void Start () {
		if (faction==null)
			faction = Faction.getUnknown();

		// The venue must be found first, because the detector's layer comes from
		// venue.complex.near.
		venueChange();
		powerSource = gameObject.AddComponent<PowerSource>();
		powerStorage = gameObject.AddComponent<PowerStorage>();

		GameObject det = new GameObject("Proximity Detector");
		det.layer = venue.complex.near;
		det.AddComponent<ProximityDetector>();
		det.transform.parent = transform;
		det.transform.localPosition = Vector3.zero;
		// Components added above, plus existing ones, can set themselves up through this
		// broadcast; the venue is then looked up again.
		gameObject.BroadcastMessage("initialize", SendMessageOptions.DontRequireReceiver);

		venueChange();
	}

	/// <summary>
	/// Called when the craft is destroyed but the player wants to see
	/// a nice ending.
	/// </summary>
	public void craftExplode(){
		var velocity = Vector3.zero;


		var prop = GetComponent<Propulsion>();
		if (prop)
			velocity = transform.forward * prop.velocity;

		var frags = GetComponentsInChildren<Fragment>();

		var scripts = GetComponentsInChildren<MonoBehaviour>();

		// turn off all the scripts...
		foreach(var mb in scripts){
			mb.enabled = false;
		}

		var ff = new List<Fragment>(frags);

		// set off maybe half of the children as individual explosions...
		var gib = new List<Fragment>();
		// Random.Range with ints excludes the maximum, so 10 fragments detach 5 to 9 of them; each
		// pick is removed from ff so none is chosen twice.
		var loopCount = Random.Range(ff.Count/2, ff.Count);
		for(int count = 0; count < loopCount; count++){
			var r = Random.Range(0, ff.Count);
			var f = ff[r];
			f.enabled = true;
			f.transform.parent = null;
			f.setDirection(f.transform.localPosition.normalized * 3, velocity);
			gib.Add(f);
			ff.RemoveAt(r);
		}

		// Each detached fragment adopts the first remaining fragment whose bounds touch it, so
		// that piece flies along with it.
		foreach(var frag in gib){
			var other = ff.Where(f=>frag.collider.bounds.Intersects(f.collider.bounds)).FirstOrDefault();
			if (other!=null) {
				other.transform.parent = frag.transform;
			}
		}



		venue.gameObject.BroadcastMessage("craftDestroyed", gameObject, SendMessageOptions.DontRequireReceiver);
		Destroy( gameObject );

	}
	
	// Update is called once per frame
	void Update () {
		// With current 5 and a 0.02 s frame, 0.1 is added, capped at capacity.
		powerStorage.trickle( powerSource.current * Time.deltaTime);

	}

	public void venueChange(){
		venue = ComponentUtil.findInLineage<Venue>(gameObject);


	}

	public void changeVenue(Venue venue){

	}

	public int id{
		get{ return _id;}
	}

	void Awake()
	{
		_id = GetInstanceID();
	}

	void OnDestroy()
	{
		EventLog.addTactical( string.Format("{0} has been {1}!", getNameWithColor(), EventLog.red("DESTROYED")  ), "gray");
		flightGroup.notifyDestruction(gameObject, player);
		venue.removeCraft(this);
	}

	public string getName(){
		return this.gameObject.name;
	}

	public string getNameWithColor(){
		return EventLog.colorString(this.gameObject.name, "#"+ColorUtil.ColorToHex( faction.color ) );
	}

	public Faction getFaction(){
		return faction;
	}


	public SharedIntelligence getIntelligence(){
		return flightGroup.intelligence;
	}
	void proximityAlert(GameObject other){
		if ( proximityEvent!=null) 
			proximityEvent(other);
	}
	/// <summary>
	/// Listeners write to list and raise events.
	/// </summary>
	/// <param name="d">D.</param>
	void tookSomeDamage(DamageEvent d){

		// Damage is recorded in damageHistory only while some handler is subscribed.
		if (damageEvent!=null){
			damageHistory.Add(d);
			damageEvent(d);
		}
	}
}
