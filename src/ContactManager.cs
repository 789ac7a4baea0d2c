/*
 * Tracks which craft this one targets, by id within its venue, and keeps the flight group's
 * intelligence in step. setChosenTarget removes the old target there before registering the new
 * one. Targets can be cycled with the venue's after and before, picked as the nearest hostile, or
 * picked as the nearest hostile that fewer than two flight-group members are targeting. The craft
 * is resolved in Start, so the other methods depend on it having run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ContactManager : MonoBehaviour {

    /// <summary>
    /// Zero means no target. A nonzero id is resolved through the venue each time it is used.
    /// </summary>
    public int currentTargetId = 0;

    private Beaker<Craft> craft;

    public bool printDiagnostics = false;

    public List<Craft> host;

    public void Start() {
        craft = Beaker<Craft>.lineage(gameObject);
    }

    public static int playerTargetId = -1;
    public static int playerId = -1;

    /// <summary>
    /// When the venue no longer resolves the id, this returns null and resets the id to 0, so a
    /// vanished target is forgotten.
    /// </summary>
    public Craft currentTarget() {
        if (currentTargetId != 0 && null != craft.component.venue) {
            Craft c = craft.component.venue.lookUp(currentTargetId);
            if (null == c) {
                currentTargetId = 0;
            }
            return c;
        }
        return null;
    }

    /// <summary>
    /// If stepping lands on this craft's own id, it steps once more from there. A second hit on its
    /// own id means no other craft is listed, and the target stays unchanged.
    /// </summary>
    public void nextTarget() {
        int next = craft.component.venue.after(currentTargetId);
        if (next == craft.component.id) {
            next = craft.component.venue.after(craft.component.id);
            if (next == craft.component.id) {
                return;
            }
        }
        setChosenTarget(next);
    }

    public void previousTarget() {
        int previous = craft.component.venue.before(currentTargetId);
        if (previous == craft.component.id) {
            previous = craft.component.venue.before(craft.component.id);
            if (previous == craft.component.id) {
                return;
            }
        }
        setChosenTarget(previous);
    }

    /// <summary>
    /// This refuses the craft's own id. Passing 0 removes the old target and stores 0, and the
    /// method then returns false.
    /// </summary>
    public bool setChosenTarget(int id) {
        if (craft.component.id == id) return false;
        if (currentTargetId != 0) {
            craft.component.flightGroup.intelligence.removeTarget(currentTargetId, craft.component.id);
        }

        craft.component.flightGroup.intelligence.setTarget(id, craft.component.id);
        currentTargetId = id;

        if (printDiagnostics) {
            Debug.Log(string.Format("Setting {0} as the chosen target..", currentTargetId));
        }
        return currentTargetId != 0;
    }

    /// <summary>
    /// Null entries are skipped. Hostility is tested from the other side: the other craft's faction
    /// must list this craft's faction.
    /// </summary>
    public List<Craft> hostiles() {
        var myFaction = craft.component.faction;
        var hostileCraft = from x in craft.component.venue.registry
                         where x.Value != null
                         where x.Value.faction.checkHostile(myFaction)
                         select x.Value;
        return hostileCraft.ToList();
    }

	public List<KeyValuePair<float, Craft>> ohostiles() {
        // Also stores the unsorted list in the public host field.
        host = hostiles();
        // Nearest first; hostiles at the same distance all stay, in registry order.
        var distances = host.Select(o => new KeyValuePair<float, Craft>(Vector3.Distance(o.transform.position, transform.position), o));
        return distances.OrderBy(kv => kv.Key).ToList();
	}

    public Craft selectNearestEnemy() {
        // Only hostiles nearer than 99999 units can be picked. On equal distances, the first one
        // met in registry key order wins.
        float distance = 99999;
        int targetId = 0;
        foreach (int i in craft.component.venue.registry.Keys) {
            var o = craft.component.venue.lookUp(i);
            if (null == o) continue;

            // Unlike hostiles(), this asks whether this craft's faction lists the other faction as
            // hostile.
            Faction otherFaction = o.getFaction();
            if (null != otherFaction && craft.component.faction.checkHostile(otherFaction)) {
                float odist = Vector3.Distance(o.transform.position, transform.position);
                if ( odist < distance ) {
                    targetId = i;
                    distance = odist;
                }
            }
        }
        // We are given a targetId on our enemy
        if (targetId != 0) {
            setChosenTarget(targetId);
        }

        return craft.component.venue.lookUp(targetId);
    }

    // Similar to above, but prefers an enemy that somebody in our flight group is not targeting..
    public Craft selectPriorityEnemy() {
        var enemies = ohostiles();

        if (enemies.Count == 0) return null;

        // Pick the most appropriate.
        int targetId = enemies.First().Value.id;

        foreach (var kv in enemies) {
        	// Enemies are walked nearest first. For example, if the nearest is targeted by 2 and
        	// the next by 1, the next one is chosen.
        	if (craft.component.getIntelligence().countTargeted(kv.Value.id) < 2) {
                targetId = kv.Value.id;
                break;
            }
        }

        // We are given a targetId on our enemy
        if (targetId != 0) {
            setChosenTarget(targetId);
        }

        return craft.component.venue.lookUp(targetId);
    }
}
