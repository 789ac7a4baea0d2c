/*
 * Surrounds the craft with a solid sphere collider that absorbs damage from its energy pool and
 * shows the charge through an IntegrityIndicator. Each hit while energy remains spawns a shield
 * effect facing the impact and reports the damage to the craft. Once energy is spent, Update
 * disables the collider so hits reach the hull.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class DeflectorShield : MonoBehaviour {

	public GameObject shield;
	protected Craft craft;

	protected List<Destructible> shielded = new List<Destructible>();

	public Texture componentTexture;

	protected IntegrityIndicator ii;

	/// <summary>
	/// current energy available
	/// </summary>
	public float energy = 100;

	/// <summary>
	/// Total energy capacity.
	/// </summary>
	public float totalEnergy = 100;

	/// <summary>
	/// Radius around game object to shield
	/// </summary>
	public float radius = 10;


	// Use this for initialization
	void Start () {
		craft = gameObject.findInLineage<Craft>();
		var shieldCollider = gameObject.AddComponent<SphereCollider>();
		shieldCollider.isTrigger = false;
		shieldCollider.radius = radius;

		var destructs = craft.GetComponentsInChildren<Destructible>();
		foreach(var d in destructs)
		{
			if (d.collider.bounds.Intersects( shieldCollider.bounds) )
			{
				shielded.Add( d);
			}
		}

		ii = gameObject.AddComponent<IntegrityIndicator>();
		ii.init(componentTexture, radius/1.5f );
		ii.integrity = energy / totalEnergy;
		ii.seq = new ColorSequence();
		// Multiplying by (1,1,1,0) zeroes alpha, so the sphere fades to invisible red when empty
		// and to 40%-opaque cyan when full.
		ii.seq.addColor(0f, Color.red * new Color(1,1,1,0) );
		ii.seq.addColor(1f, Color.cyan * new Color(1,1,1,0.4f) );


		// Don't collide with other parts of the ship...
		var parts = craft.gameObject.GetComponentsInChildren<Collider>();

		// Without this the sphere, being a non-trigger, would collide with the craft's own parts.
		foreach(var part in parts)
		{
			if (part == shieldCollider) continue;
			if (part.gameObject.activeSelf)
				Physics.IgnoreCollision(part, shieldCollider);
		}

	}



	public void TakeDamage(float d, Vector3 impactPoint )
	{
		if (energy > 0) {
			// Energy can drop below zero here; only the next call made with energy at or below
			// zero clamps it.
			energy -= d;

			craft.BroadcastMessage("tookSomeDamage", new DamageEvent(d, impactPoint, null), SendMessageOptions.DontRequireReceiver);

			var go = Instantiate(shield, gameObject.transform.position, Quaternion.identity) as GameObject;
			craft.venue.add(go);
			// look at the collision beam...
			go.transform.LookAt(impactPoint , Random.onUnitSphere);

			go.transform.parent = gameObject.transform;
			go.transform.localScale = new Vector3( radius, radius, radius);

		}
		else{
			energy = 0;
		}
		ii.integrity = energy / totalEnergy;
	}

	// Update is called once per frame
	void Update () {
		collider.enabled = energy > 0;
			
	}

	void OnDrawGizmosSelected(){
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere( transform.position, radius);
	}

	void OnTriggerEnter(Collider collision)
	{
	}



	public void powerUp(PowerStorage storage, float amount)
	{
		// Asks for no more than the free room, and draw returns what storage actually gives:
		// energy 80 of 100 with amount 50 requests 20, and storage holding 5 yields 85.
		energy += storage.draw( Mathf.Min(amount, totalEnergy - energy) );
		ii.integrity = (energy/totalEnergy);

	}

}
