/*
 * Holds a craft's weapon systems, sorted by ascending priority and each given the craft's
 * ContactManager. Every command goes to the system at activeSystem, so at least one system must
 * exist.
 */
using UnityEngine;
using System;

public class WeaponController : MonoBehaviour {
	public int activeSystem = 0;
	public WeaponSystem[] weaponSystems;
	protected ContactManager myContactManager;
	
	void Start () {
		weaponSystems = GetComponentsInChildren<WeaponSystem>();
		Array.Sort(weaponSystems, delegate (WeaponSystem x, WeaponSystem y) {
			// Lower priority numbers sort first; for example, 1 comes before the default 999.
			return x.priority - y.priority;
		});
		myContactManager = GetComponent<ContactManager>();
		foreach (WeaponSystem w in weaponSystems) {
			w.setContactManager(myContactManager);
		}
	}
	
	public WeaponSystem cycleWeapons() {
		if (weaponSystems.Length > 0) {
			// The index wraps to 0 after the last system; with no systems it stays unchanged.
			activeSystem = (activeSystem + 1) % weaponSystems.Length;
		}
		return currentSystem();
	}

	/// <summary>
	/// Among systems with ammo whose range reaches the given range, this picks the shortest range.
	/// Example: ranges 500, 2000 and 3000 with a range of 1500 select 2000. If none qualifies,
	/// activeSystem stays. Either way, converge and SEQUENT are then set on the active system.
	/// </summary>
	public void chooseClosestWeapon(float range, float aoa) {
		float closest = 99999;
		foreach (WeaponSystem weaponSystem in weaponSystems) {
			if (weaponSystem.hasOrdinance()) {
				if (weaponSystem.ordinanceRange < range) {
					continue;
				}

				Craft t = myContactManager.currentTarget();

				if (weaponSystem.ordinanceRange < closest) {
					closest = weaponSystem.ordinanceRange;
					activeSystem = Array.IndexOf(weaponSystems, weaponSystem);
				}
			}
		}
		setConverge(true);
		setSync(WeaponSystem.SyncMode.SEQUENT);
	}

	public bool toggleConverge() {
		return weaponSystems[activeSystem].toggleConverge();
	}

	public WeaponSystem.SyncMode cycleSync() {
		return weaponSystems[activeSystem].cycleSync();
	}

	public bool toggleAutoFire() {
		return weaponSystems[activeSystem].toggleAutoFire();
	}

	public bool setConverge(bool doIt = true) {
		return weaponSystems[activeSystem].setConverge(doIt);
	}

	public WeaponSystem.SyncMode setSync(WeaponSystem.SyncMode mode) {
		return weaponSystems[activeSystem].setSync(mode);
	}
	
	public void fireActiveWeapon () {
		weaponSystems[activeSystem].fire();
	}

	public float activeRange() {
		return weaponSystems[activeSystem].ordinanceRange;
	}
	
	public bool activeHasOrdinance() {
		return weaponSystems[activeSystem].hasOrdinance();
	}

	public WeaponSystem currentSystem() {
		return weaponSystems[activeSystem];
	}
}
