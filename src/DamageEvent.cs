/*
 * Holds one hit: the damage, where it landed and an optional source craft. The source's object
 * name is copied when the event is built.
 */
using UnityEngine;


public class DamageEvent {
    public float damage = 0.0f;
    public Vector3 location;

    //The person who created this damage event.
    public Craft originator = null;
    public string originatorName = null;

	public DamageEvent (float d, Vector3 l, Craft ori = null) {
        damage = d;
        location = l;
        originator = ori;
        if (originator != null) {
            originatorName = originator.gameObject.name;
        }
    }
}
