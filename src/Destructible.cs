/*
 * Tracks a part's hit points (fiber) and routes damage from afflictors, loose rigidbodies or
 * direct calls into takeDamage. That method updates the indicator, raises integrityChangeEvent and
 * forwards the event to the owning Craft. At zero fiber it has the required Explodable come apart,
 * first asking ancestors to run craftExplode when the part is essential.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

[RequireComponent(typeof(Explodable))]
public class Destructible : MonoBehaviour
{

	/// <summary>
	/// The fiber.
	/// </summary>
	public float fiber = 100;
	protected float totalFiber;
	public float impactDamage = 30;

	public bool essential;

	public delegate void IntegrityChange(float integrity);
	/// <summary>
	/// Starting with an empty handler lets takeDamage raise the event without a null check.
	/// </summary>
	public event IntegrityChange integrityChangeEvent = delegate { };

	public Texture componentTexture;

	protected IntegrityIndicator ii;
	protected Craft craft;

	protected List<DamageEvent> events = new List<DamageEvent>();
	GameObject smokeTrailPrefab;
	
	// Use this for initialization
	void Start () {
		smokeTrailPrefab = Resources.Load("SmokeTrail") as GameObject;
		craft = gameObject.findInLineage<Craft>();
		componentTexture = componentTexture ?? TextureUtil.defaultIcon();
		
		// The starting fiber is kept so integrity is a fraction, e.g. 30 of 100 gives 0.3.
		totalFiber = fiber;
		
		ii = gameObject.AddComponent<IntegrityIndicator>();
		ii.init(componentTexture, 1f );
	}

	static IntegrityChange bd;

	public float getIntegrity(){
		return fiber / totalFiber;
	}

	public float damageToDestroy(){
		return fiber;
	}

	[ContextMenu ("Execute")]
	public void takeFifteenDamage()
	{
		takeDamage( new DamageEvent(15, Vector3.forward, null) );
	}

	public void takeDamage(DamageEvent d)
	{

		fiber -= d.damage;
		ii.integrity = getIntegrity();
		events.Add( d );
		integrityChangeEvent(getIntegrity());


		// bubble the damage event up to the craft.
		// notifying the controlling aI is handled in craft.
		if (craft)
			craft.BroadcastMessage("tookSomeDamage", d, SendMessageOptions.DontRequireReceiver);


		// give smoke trails some love...
		if ( getIntegrity() < 0.2f )
		{
			// Below 20% integrity, every further hit adds another smoke trail parented to this
			// part.
			var go = Instantiate(smokeTrailPrefab, transform.position, Quaternion.identity) as GameObject;
			if (craft)
				craft.venue.add(go);
			go.transform.parent = this.transform;
		}

		if (fiber <= 0) {
			if (essential){
				SendMessageUpwards("craftExplode", SendMessageOptions.DontRequireReceiver);
			}


			// come apart...
			SendMessage("explode");
		}
	}



	public void collisionWithAfflictor(Afflictor a){

		var ord = a.gameObject.GetComponent<Ordinance>();
		// estimate the impactPoint...
		var impactPoint = collider.ClosestPointOnBounds( a.transform.position );
		takeDamage( new DamageEvent(a.figureDamage(impactPoint), impactPoint , ord != null? ord.originator : null));
	}

	/// <summary>
	/// Takes damage from non-ordinance...mostly collisions
	/// </summary>
	/// <param name="other">Other.</param>
	public void OnTriggerEnter(Collider other)
	{
		Rigidbody rb =  other.rigidbody;
		// Only non-kinematic rigidbodies deal the flat impactDamage.
		if ( rb && rb.isKinematic == false) {

			takeDamage(new DamageEvent(impactDamage,other.ClosestPointOnBounds(transform.position),null));
			return;
		}

	}

}
