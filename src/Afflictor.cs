/*
 * Applies area damage when this object touches anything. A trigger or collision calls bang, which
 * gathers colliders within the radius set by the last key of damageSpectrum. It then either
 * damages the first deflector shield gathered or passes itself to every destructible in range.
 * detonate plays the impact sound and spawns the optional effects, registering them with the venue
 * found up the parent chain in Start. It then deactivates the Ordinance component if there is one,
 * or else destroys the object.
 */
using UnityEngine;

public class Afflictor : MonoBehaviour {
    public GameObject surface_effect;
    public GameObject secondary_effect;
    public AudioClip impactClip;
    private Venue venue;

    /// <summary>
    /// Damage by distance from the centre: 25 at distance 0 down to 0 at distance 5. The time of
    /// the last key also sets the search radius used in bang.
    /// </summary>
    public AnimationCurve damageSpectrum = new AnimationCurve(new Keyframe[] {new Keyframe(0, 25), new Keyframe(5, 0)});

    void Start() {
        if (!venue) {
            venue = gameObject.findInLineage<Venue>();
        }
    }

    void OnTriggerEnter(Collider other) {
        bang();
    }

    void OnCollisionEnter(Collision collision) {
        bang();
    }

    public float maxDamage() {
        return damageSpectrum.Evaluate(0);
    }

    public float figureDamage(Vector3 where) {
        return damageSpectrum.Evaluate(Vector3.Distance(transform.position, where));
    }

    public void bang() {
        Vector3 source = transform.position;
        // The radius is the last key's time, which is 5 with the default curve, so nothing beyond
        // the curve's end is gathered.
        Collider[] hitColliders = Physics.OverlapSphere(source, damageSpectrum[damageSpectrum.length - 1].time);
        
        System.Collections.Generic.List<DeflectorShield> shields = new System.Collections.Generic.List<DeflectorShield>();
        System.Collections.Generic.List<Destructible> destructibles = new System.Collections.Generic.List<Destructible>();
        foreach (Collider c in hitColliders) {

            // A collider carrying a DeflectorShield counts only as a shield, even if it also has a
            // Destructible.
            DeflectorShield ds = c.gameObject.GetComponent<DeflectorShield>();
            if (ds) {
                shields.Add(ds);
                continue;
            }
            Destructible d = c.gameObject.GetComponent<Destructible>();
            if (d) {
                destructibles.Add(d);
                continue;
            }
        }
        
        // Only the first shield takes damage, measured at distance zero (25 by default).
        // Destructibles are then skipped and the method returns after detonating.
        foreach (DeflectorShield ds in shields) {   
            ds.TakeDamage(figureDamage(source), source);
            detonate();
            return;
        }

        foreach (Destructible d in destructibles) {
            d.collisionWithAfflictor(this);
        }

        detonate();
    }

    void detonate() {
        if (impactClip != null) {
            AudioSource.PlayClipAtPoint(impactClip, transform.position);
        }
        if (surface_effect != null) {
            venue.addResident(Instantiate(surface_effect, gameObject.transform.position, Quaternion.identity) as GameObject);
        }
        if (secondary_effect != null) {
            venue.addResident(Instantiate(secondary_effect, gameObject.transform.position, Quaternion.identity) as GameObject);
        }

        Ordinance ordinance = gameObject.GetComponent<Ordinance>();
        if (ordinance != null) {
            ordinance.deactivate();
        } else {
            Destroy(gameObject);
        }
    }
}
