/*
 * A single gun. fire spawns a pooled round at the local offset emit_point through Ordinance.Get
 * and adds it to the craft's venue. If the ordinance has TargetLocked, it also passes on the
 * target and registers homing. It then sets the round's venue and originator, can add the
 * shooter's speed, starts the cooldown and uses up one round. Update counts wait down. drawGUI,
 * called by WeaponSystem, draws a sight offset by the gun's local position. For a gun marked next,
 * it also draws a marker where its line of fire lands on screen.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
	public int staggerGroup = 0;
	public Vector3 emit_point = new Vector3(0.0f, 0.0f, 0.5f);
	public GameObject ordinance;
	public float coolDown = 1.8f; // in seconds
	public int ammo = 999999;

	//GUI stuff
	public Texture sightTexture;
	protected ScreenTexture sight;
	protected ScreenTexture intercept;
	public bool next = true;
	public float guiScoot = 20f;
	public int boxSize = 10;
	public float jitter = 1.0f; // reticule/line matching tolerance
	public Vector2 sightDimensions = new Vector2(-1.0f, -1.0f);
	public Vector2 textPosition = new Vector2(0, 0);
	public Color noAmmo = new Color(0.6f, 0.6f, 0.6f, 1f);
	public Color coolingDown = new Color(0.2f, 0.3f, 0.8f, 1f);
	public Color readyToFire = new Color(0.8f, 0.3f, 0.2f, 1f);
	public GUIStyle style = new GUIStyle();
	private float wait = 0f;
	protected Color readyToFireNext;

	 // sound
	public AudioClip fire_clip;

	public GameObject target;
	public bool converge;
	protected bool ordinanceLocksTarget;

	protected Craft _craft;

	// Use this for initialization
	void Start () {
		sight = ScreenTexture.create(sightTexture, sightDimensions);

		// sound
		audio.clip = fire_clip;

		_craft = ComponentUtil.findInLineage<Craft>(gameObject);

		// This is the colour for guns that are ready but not next. With the defaults it is (0.6,
		// 0.1, 0.0, 0.7), darker and more transparent than readyToFire.
		readyToFireNext = readyToFire - new Color(0.2f, 0.2f, 0.2f, 0.3f);

		intercept = intercept ?? ScreenTexture.create("ic_fadecenter", new Vector2(8f, 8f));

		// This is checked once on the prefab, so fire knows whether each spawned round needs a
		// target and a homing entry.
		ordinanceLocksTarget = (ordinance.GetComponent<TargetLocked>() != null);
	}

	public void drawGUI() {
		Vector2 centerOfScreen = new Vector2(Screen.width / 2f, Screen.height / 2f);
		// Example: a gun at local (-1, 0.5) with guiScoot 20 shifts its sight by (-20, 10) from
		// the screen centre.
		Vector2 scoot = new Vector2(transform.localPosition.x, transform.localPosition.y) * guiScoot;
		centerOfScreen += scoot;
			
		sight.updatePositionCenterRelative(scoot);
		sight.faceDirection(scoot);
		textPosition = centerOfScreen;
		textPosition.x -= boxSize;
		textPosition.y += boxSize;
		textPosition.x += transform.localPosition.x < 0 ? -15 : 15;
		textPosition.y += transform.localPosition.y < 0 ? -15 : 15;
		// Up to here y counts from the bottom of the screen, but GUI.Label counts from the top, so
		// y is flipped.
		textPosition.y = Screen.height - textPosition.y;
			
		if (sightTexture) {
			// The sight colour changes here only when the gun can fire. The cooldown or empty
			// colour set by fire stays until the gun is ready again.
			if (wait <= 0 && ammo > 0) {
				if (next) {
					sight.color = readyToFire;
				} else {
					sight.color = readyToFireNext;
				}
			}
			sight.draw();
			// The ammo count is printed only below 1000, so the default of 999999 shows no number.
			if (ammo < 1000) {
				GUI.Label(new Rect(textPosition.x, textPosition.y, boxSize * 2, boxSize * 2), string.Format("{0}", ammo), style);
			}
		}

		if (next) {
			float lineRange = 100f; // the line needs to be long enough so that converging lines don't go crazy
			// With a target, the marker is projected at the target's distance so it shows where
			// this gun's line passes the target. If converge is set, a fixed 3000 m is used
			// instead.
			if (target) {
				lineRange = Vector3.Distance(transform.position, target.transform.position);
			}
			if (converge) {
				lineRange = 3000f;
			}

			// try to mirror the ordinance emission point
			Vector3 emitPoint = transform.position + transform.TransformDirection(emit_point);
			Vector3 ptInSpace = emitPoint + transform.forward * lineRange;
			Vector2 pt = (Vector2)Player.instance.playerCamera.component.WorldToScreenPoint(ptInSpace);
			intercept.color = new Color(0.5f, 0.5f, 1f);
			intercept.updatePosition(pt);
			intercept.draw();
		}
	}

	private void OnDrawGizmosSelected() {
		Gizmos.DrawSphere(transform.TransformPoint(emit_point), 0.2f);
	}
	// Update is called once per frame
	private void Update () {
		// wait may go below zero; ready and fire only test whether it is at most zero.
		wait -= Time.deltaTime;
	}

	public bool ready() {
		return wait <= 0 && ammo > 0;
	}

	public void fire(Vector3 convergePoint) {
		if (wait > 0) {
			return; // recycling
		}

		if (ammo <= 0) {
			return; // empty
		}

		// sound
		audio.Play();

		// This is the same emission point the marker in drawGUI is projected from.
		Vector3 emitPoint = transform.position + transform.TransformDirection(emit_point);
		GameObject o = Ordinance.Get(ordinance, emitPoint, transform.rotation);
		_craft.venue.addResident(o);

		if (ordinanceLocksTarget) {
			TargetLocked ol = o.GetComponent<TargetLocked>();
			if (ol) {
				ol.target = target;
				if (target) {
					_craft.flightGroup.intelligence.addHoming(target, o);
				}
			}
		}

		Ordinance ordy = o.GetComponent<Ordinance>();
		if (ordy) {
			ordy.venue = _craft.venue;
			ordy.originator = _craft;
			if (ordy.inheritMomentum) {
				Propulsion propy = o.GetComponent<Propulsion>();
				Propulsion myPropy = ComponentUtil.findInLineage<Propulsion>(gameObject);
				if (myPropy && propy) {
					// Propulsion speeds are scalars, so inheriting momentum adds the shooter's
					// speed to the round's speed along the round's own heading.
					propy.initialVelocity = propy.velocity = propy.velocity + myPropy.velocity;
				}
			}
		}

		// The heading is set after spawning, so the round flies toward the battery's converge
		// point rather than along the gun's forward.
		o.transform.forward = convergePoint - emitPoint;
		wait = coolDown;
		ammo = ammo - 1;
		if (ammo <= 0 && sight != null) {
			sight.color = noAmmo;
		} else {
			sight.color = coolingDown;
		}
	}

	public float getOrdinanceDamage() {
		return ordinance.GetComponent<Afflictor>().maxDamage();
	}

	public float getOrdinanceVelocity() {
		return ordinance.GetComponent<Propulsion>().velocity;
	}

	public float getOrdinanceRange() {
		return ordinance.GetComponent<Ordinance>().range();
	}

	public int getOrdinanceCount() {
		return ammo;
	}
}
