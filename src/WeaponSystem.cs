/*
 * Groups the Weapon children of one mount and fires them together in one of three SyncMode
 * patterns. SYNCED fires all guns at once, STAGGERED fires one staggerGroup at a time in turn, and
 * SEQUENT fires one gun at a time. fire is gated by syncWait after lastFireTime, and each mode
 * resets syncWait. Update recolours the lead reticle, marks which guns are next and recomputes the
 * convergePoint that fire aims at. It also fires when autoFire is on and drawGUI last found the
 * lead point within 5 degrees. Speed, range, cooldown and damage are read from weapons[0], so at
 * least one Weapon child is needed.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class WeaponSystem : MonoBehaviour {
	public Weapon[] weapons;

	public enum SyncMode {SYNCED, STAGGERED, SEQUENT};
	public List<int> staggerGroups = new List<int>();
	public SyncMode sync = SyncMode.SEQUENT;
	public bool converge = false;
	public bool autoFire;
	private float syncWait;
	private float lastFireTime;

	public ScreenTexture centerReticle;
	public ScreenTexture leadReticle;
	private int activeWeaponIndex;
	private int activeStaggerGroup;
	private int activeStaggerGroupIndex;
	public float effectiveAoa = 0.92f; //cos of the effective angle of attack (~23)
	public Color reticleInRange = new Color(0.8f, 0.3f, 0.2f, 1f);
	public Color reticleOutRange = new Color(0.4f, 0.3f, 0.8f, 1f);

	public int priority = 999;

	public float ordinanceVelocity;
	public float ordinanceRange;

	void Awake() {
	}

	// Use this for initialization
	void Start () {
		centerReticle = centerReticle ?? ScreenTexture.create("reticle", new Vector2(200f, 200f));
		leadReticle = leadReticle ?? ScreenTexture.create("dashed_ring", new Vector2(30f, 30f));

		weapons = gameObject.GetComponentsInChildren<Weapon>();
		ordinanceVelocity = weapons[0].getOrdinanceVelocity();
		ordinanceRange = weapons[0].getOrdinanceRange();
		// This is the starting gap for SEQUENT. Example: a 1.8 s cooldown over 4 guns allows a
		// shot every 0.45 s, so each gun comes round just as it has cooled.
		syncWait = weapons[0].coolDown / weapons.Length;
		// With three or more guns, the first two found share group 5. The rest keep their own
		// staggerGroup, which defaults to 0.
		if (weapons.Length > 2) {
			weapons[0].staggerGroup = 5; // the two center weapons are elder statesmen
			weapons[1].staggerGroup = 5;
		}

		if (weapons.Length > 1) {
			foreach (Weapon weapon in weapons) {
				// Each group is listed once, in the order first met. Example: groups 5, 5, 0, 0
				// give [5, 0]. With a single weapon the list is not filled here, and with fewer
				// than two groups STAGGERED is skipped or abandoned.
				if (!staggerGroups.Contains(weapon.staggerGroup)) {
					staggerGroups.Add(weapon.staggerGroup);
				}
			}
			// The group that fires first is the one the index points at.
			activeStaggerGroup = staggerGroups[activeStaggerGroupIndex];
		}
	}

	private Craft currentTarget;
	private ContactManager contactManager;
	private bool alignedForHit;
	/// <summary>
	/// This does the same lead-reticle pass as drawGUI, but also draws the centre reticle and does
	/// not pass the target or converge on to the guns.
	/// </summary>
	public void drawGUIold() {
		alignedForHit = false;
		if (contactManager) {
			currentTarget = contactManager.currentTarget();
		}

		if (currentTarget) {
			Vector3 leadPosition = ClevernessUtil.predictInterceptPoint(transform.position, ordinanceVelocity, currentTarget.gameObject);

			Vector3 solvedShot = leadPosition - transform.position;
			if (Vector3.Angle(solvedShot, transform.forward) < 20f) {
				alignedForHit = Vector3.Angle(solvedShot, transform.forward) < 5f;

				Vector2 leadPoint = (Vector2)Player.instance.playerCamera.component.WorldToScreenPoint(leadPosition);
				leadReticle.updatePosition(leadPoint);

				leadReticle.draw();
			}
		}
		centerReticle.updatePositionCenterRelative(Vector2.zero);
		centerReticle.draw();

		foreach (Weapon w in weapons) {
			w.drawGUI();
		}
	}

	public void drawGUI() {
		// alignedForHit is set only in this pass, so autoFire in Update depends on drawGUI having
		// run.
		alignedForHit = false;
		if (contactManager) {
			currentTarget = contactManager.currentTarget();
		}
		
		if (currentTarget) {
			Vector3 leadPosition = ClevernessUtil.predictInterceptPoint(transform.position, ordinanceVelocity, currentTarget.gameObject);
			
			Vector3 solvedShot = leadPosition - transform.position;
			// The lead reticle is drawn when the predicted intercept is within 20 degrees of the
			// mount's forward. Aim within 5 degrees counts as aligned for autoFire.
			if (Vector3.Angle(solvedShot, transform.forward) < 20f) {
				alignedForHit = Vector3.Angle(solvedShot, transform.forward) < 5f;
				Vector2 leadPoint = (Vector2)Player.instance.playerCamera.component.WorldToScreenPoint(leadPosition);
				leadReticle.updatePosition(leadPoint);
				
				leadReticle.draw();
			}
		}
		
		foreach (Weapon w in weapons) {
			w.target = currentTarget ? currentTarget.gameObject : null;
			w.converge = converge;
			w.drawGUI();
		}
	}

	public void figureConvergePoint() {
		// Without converge the guns aim at a far point straight ahead, so their lines stay nearly
		// parallel.
		convergePoint = transform.position + transform.forward * 9999f;
		
		if (converge) {
			if (currentTarget) {
				// Example: a target 100 m away puts the point 105 m along forward. The minimum is
				// 30 m, and the point lies on the forward line, not at the target.
				convergePoint = transform.position + transform.forward * Mathf.Max(30f, Vector3.Distance(currentTarget.transform.position, transform.position) + 5f);
			} else {
				RaycastHit hit;
				// The ray starts 3 m ahead and hit.distance is measured from there, so the point
				// lies 2 m past the surface hit. With no hit, the far default stays.
				if (Physics.Raycast(transform.position + transform.forward * 3f, transform.forward, out hit)) {
					convergePoint = transform.position + transform.forward * (hit.distance + 5f);
				}
			}
		}
	}

	protected Vector3 convergePoint;
	public void fire() {
		// This battery gate is separate from each Weapon's own cooldown. A gun still cooling just
		// ignores its fire call.
		if (Time.time < lastFireTime + syncWait) {
			return;
		}
		
		if (contactManager) {
			currentTarget = contactManager.currentTarget();
		}
		
		GameObject targetObject = null;
		if (currentTarget) {
			targetObject = currentTarget.gameObject; 
		}
		
		if (sync == SyncMode.SYNCED) {
			foreach (Weapon w in weapons) {
				w.target = targetObject;
				w.fire(convergePoint);
			}
			lastFireTime = Time.time;
			syncWait = weapons[0].coolDown;
		} else if (sync == SyncMode.STAGGERED) {
			// With fewer than two groups, STAGGERED switches to SEQUENT and this shot is skipped.
			if (staggerGroups.Count < 2) {
				setSync(SyncMode.SEQUENT);
				return;
			}
			
			int guns = 0;
			foreach (Weapon w in weapons) {
				if (w.staggerGroup == activeStaggerGroup) {
					w.target = targetObject;
					w.fire(convergePoint);
					guns++;
				}
			}
			// The rotation advances even if some guns in the group were cooling or empty.
			activeStaggerGroupIndex = (activeStaggerGroupIndex + 1) % staggerGroups.Count;
			activeStaggerGroup = staggerGroups[activeStaggerGroupIndex];
			lastFireTime = Time.time;
			// Example: a 1.8 s cooldown with 2 guns in the group gives 0.9 s before the next group
			// fires.
			syncWait = weapons[0].coolDown / guns;
		} else if (sync == SyncMode.SEQUENT) {
			weapons[activeWeaponIndex].target = targetObject;
			weapons[activeWeaponIndex].fire(convergePoint);
			// The index advances whether or not the chosen gun actually fired.
			activeWeaponIndex = (activeWeaponIndex + 1) % weapons.Length;
			lastFireTime = Time.time;
			syncWait = weapons[0].coolDown / weapons.Length;
		}
	}

	protected void markNext() {
		foreach (Weapon w in weapons) {
			if (sync == SyncMode.SYNCED) {
				w.next = true;
			} else if (sync == SyncMode.STAGGERED) {
				w.next = w.staggerGroup == activeStaggerGroup;
			} else if (sync == SyncMode.SEQUENT) {
				// Guns are compared by instance id, so the one marked is the gun fire will use
				// next.
				w.next = w.GetInstanceID() == weapons[activeWeaponIndex].GetInstanceID();
			}
		}
	}

	// Update is called once per frame
	private void Update () {
		// Range colouring and aim use whichever target drawGUI or fire last fetched.
		checkRange();
		markNext();
		figureConvergePoint();
		if (alignedForHit && autoFire) {
			fire ();
		}
	}

	public float potentialDamagePerWeapon() {
		return weapons[0].getOrdinanceDamage();
	}

	public float potentialDamage() {
		// weapons[0]'s damage is used for every gun; for example, 4 guns at 25 give 100.
		return potentialDamagePerWeapon() * weapons.Length;
	}

	public bool hasOrdinance() {
		int total = 0;
		foreach (Weapon w in weapons) {
			total += w.ammo;
		}
		// True while any gun has rounds left.
		return total > 0;
	}

	public void checkRange() {
		if (currentTarget != null && leadReticle != null) {
			if (Vector3.Distance(currentTarget.transform.position, transform.position) <= ordinanceRange) {
				leadReticle.color = reticleInRange;
			} else {
				leadReticle.color = reticleOutRange;
			}
		}
	}

	// activity related functions
	public bool toggleConverge() {
		return setConverge(!converge);
	}

	public SyncMode cycleSync() {
		switch (sync) {
		case SyncMode.SEQUENT:
			// The cycle runs SEQUENT, STAGGERED, SYNCED, then back to SEQUENT. STAGGERED is
			// skipped when there are fewer than two groups.
			if (staggerGroups.Count < 2) {
				return setSync(SyncMode.SYNCED);
			}
			return setSync(SyncMode.STAGGERED);
		case SyncMode.STAGGERED:
			return setSync(SyncMode.SYNCED);
		case SyncMode.SYNCED:
			return setSync(SyncMode.SEQUENT);
		default:
			return setSync(SyncMode.SEQUENT);
		}
	}

	public bool toggleAutoFire() {
		return setAutoFire(!autoFire);
	}

	public bool setConverge(bool doIt = true) {
		return converge = doIt;
	}

	public SyncMode setSync(SyncMode mode) {
		return sync = mode;
	}

	public bool setAutoFire(bool doIt = true) {
		return autoFire = doIt;
	}

	public void setContactManager(ContactManager cm) {
		contactManager = cm;
	}

	public int getOrdinanceCount() {
		return weapons.Sum(x => x.getOrdinanceCount());
	}
}
