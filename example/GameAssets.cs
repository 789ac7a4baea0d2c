/*
 * Creates the factions, shared effect objects, two kinds of round, the player's rig and two ship
 * types inside one callback handed to Host.Assets. Some results are registered by name and others
 * are kept in static fields for GameScenes to read. Order matters: bolt and missile must be set
 * before ship() runs, because every weapon it makes takes its round from those fields. The effect
 * objects flash, shieldHit and wash are single instances, shared by every round and ship that is
 * given them.
 */
using UnityEngine;

// The game's assets, built in code in their plainest form: what Unity keeps as prefabs and
// ScriptableObjects. Nothing here is drawn; meshes and art are left blank.
public static class GameAssets {
	public static Faction alliance, raiders;
	public static GameObject playerController, bolt, missile;
	public static GameObject falconModel, hawkModel;

	public static void build() {
		Host.Assets(() => {
			// The neutral faction, id 0, is kept only under its registered name and not in a
			// field.
			Host.Register("UnknownFaction", faction("Unknown", 0, new Color(0.4f, 0.8f, 0.93f)));
			alliance = faction("Alliance", 1, new Color(0.3f, 0.6f, 1f));
			raiders = faction("Raiders", 2, new Color(1f, 0.4f, 0.2f));
			// Hostility is added in both directions, so each faction lists the other.
			alliance.hostileTo.Add(raiders);
			raiders.hostileTo.Add(alliance);

			Host.Register("DistantCamera", new GameObject("DistantCamera").AddComponent<Camera>().gameObject);
			Host.Register("Star", new GameObject("Star").AddComponent<Star>().gameObject);
			Host.Register("SmokeTrail", new GameObject("SmokeTrail").AddComponent<TrailLineRenderer>().gameObject);

			Discharge flash = tinted("Muzzle Flash", new Color(1f, 0.6f, 0.3f, 0.5f)).AddComponent<Discharge>();
			GameObject shieldHit = tinted("Shield Hit", new Color(0.3f, 0.9f, 1f, 0.5f));
			shieldHit.AddComponent<Discharge>();
			GameObject wash = new GameObject("Engine Wash");
			wash.AddComponent<ParticleSystem>();

			// At 250 m/s a bolt moves 5 m a frame, less than the 6 m that a hull part and a bolt span together.
			bolt = round("Laser Bolt", 250, 1000, new AnimationCurve(new Keyframe(0, 25), new Keyframe(5, 0)));
			// Only the bolt is given the muzzle flash; the missile's discharge is left unset here.
			bolt.GetComponent<Ordinance>().discharge = flash;
			// At 120 the missile needs 10 s to cover its 1200 m range, against 4 s for the bolt's
			// 1000 m.
			missile = round("Missile", 120, 1200, new AnimationCurve(new Keyframe(0, 60), new Keyframe(8, 0)));
			missile.AddComponent<Steering>().turnRate = 120;
			// LeadingIntercept brings the TargetLocked it requires.
			missile.AddComponent<LeadingIntercept>();

			playerController = new GameObject("Player Controller");
			// Tagged so that Camera.main returns this camera.
			playerController.tag = "MainCamera";
			playerController.AddComponent<Camera>();
			playerController.AddComponent<Player>();
			playerController.AddComponent<FlightController>();
			playerController.AddComponent<UserContactManager>();
			playerController.AddComponent<UserWeaponController>();

			// Falcon gets cockpit fiber 90, hull 110 and full-throttle thrust 70; Hawk gets 60, 80
			// and 60. "Hawk" is also the name GameScenes passes to Resources.Load.
			Host.Register("Falcon", ship("Falcon", 70, 90, 90, wash, shieldHit));
			Host.Register("Hawk", ship("Hawk", 60, 70, 60, wash, shieldHit));
			// These models are separate objects with no flight components, even though they share
			// the ships' names.
			falconModel = model("Falcon");
			hawkModel = model("Hawk");
		});
	}

	static Faction faction(string name, int id, Color color) {
		Faction f = ScriptableObject.CreateInstance<Faction>();
		// The Unity object name and the faction field hold the same string.
		f.name = f.faction = name;
		f.id = id;
		f.color = color;
		return f;
	}

	static GameObject tinted(string name, Color color) {
		GameObject go = new GameObject(name);
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		// Both effect tints use alpha 0.5.
		r.material = new Material(Shader.Find("Particles/Additive"));
		r.material.SetColor("_TintColor", color);
		return go;
	}

	static GameObject round(string name, float speed, float range, AnimationCurve damage) {
		GameObject go = new GameObject(name);
		go.AddComponent<Ordinance>().rangeInMeters = range;
		go.AddComponent<Propulsion>().velocity = speed;
		go.AddComponent<Afflictor>().damageSpectrum = damage;
		// Unity reports trigger contacts only when one of the pair has a Rigidbody. Making it
		// kinematic keeps physics from moving the round, which leaves the motion to Propulsion.
		sphere(go, 0.5f, true);
		go.AddComponent<Rigidbody>().isKinematic = true;
		return go;
	}

	static SphereCollider sphere(GameObject go, float radius, bool trigger) {
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	static GameObject part(string name, GameObject parent, Vector3 at) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = at;
		return go;
	}

	/// <summary>
	/// Only the cockpit passes essential as true.
	/// </summary>
	static void hull(GameObject go, float fiber, bool essential) {
		Destructible d = go.AddComponent<Destructible>();
		d.fiber = fiber;
		d.essential = essential;
		go.AddComponent<Fragment>();
		// With the bolt's 0.5, this 2.5 radius makes up the 6 m span that the bolt's speed is set
		// against.
		sphere(go, 2.5f, true);
	}

	static void weapon(GameObject system, Vector3 at, GameObject ordinance, float coolDown, int ammo) {
		GameObject go = part("Weapon", system, at);
		go.AddComponent<AudioSource>();
		Weapon w = go.AddComponent<Weapon>();
		w.ordinance = ordinance;
		w.coolDown = coolDown;
		w.ammo = ammo;
		// 7 m ahead: outside the 6 m shield, so a ship's own rounds start clear of it.
		w.emit_point = new Vector3(0, 0, 7);
	}

	// A ship: the craft at its root, an essential cockpit, a hull, an engine, a shield, lasers and missiles.
	static GameObject ship(string name, float topSpeed, float turnRate, float fiber, GameObject wash, GameObject shieldHit) {
		GameObject root = new GameObject(name);
		root.AddComponent<Craft>();
		root.AddComponent<Propulsion>();
		root.AddComponent<Steering>().turnRate = turnRate;
		root.AddComponent<ContactManager>();
		root.AddComponent<WeaponController>();
		// Collisions cannot spin the ship; only Steering turns it.
		root.AddComponent<Rigidbody>().freezeRotation = true;

		GameObject cockpit = part("Cockpit", root, new Vector3(0, 0, 2));
		cockpit.AddComponent<Cockpit>();
		hull(cockpit, fiber, true);
		// The rear hull gets 20 more fiber than the cockpit.
		hull(part("Hull", root, new Vector3(0, 0, -2)), fiber + 20, false);

		Engine engine = part("Engine", root, new Vector3(0, 0, -4)).AddComponent<Engine>();
		// Throttle 0 gives no thrust and throttle 1 gives topSpeed.
		engine.throttleToThrust = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, topSpeed));
		engine.wash = wash;

		DeflectorShield shield = part("Shield", root, Vector3.zero).AddComponent<DeflectorShield>();
		shield.radius = 6;
		shield.shield = shieldHit;

		GameObject lasers = part("Lasers", root, Vector3.zero);
		lasers.AddComponent<WeaponSystem>().priority = 0;
		// Two pairs of lasers, 1.5 and 3 either side of centre, each with a 1.2 cooldown.
		foreach (float x in new[] { -1.5f, 1.5f, -3f, 3f }) weapon(lasers, new Vector3(x, 0, 0), bolt, 1.2f, 999999);
		GameObject missiles = part("Missiles", root, new Vector3(0, -1, 0));
		missiles.AddComponent<WeaponSystem>().priority = 1;
		// One launcher, 1 below centre, with 4 missiles.
		weapon(missiles, Vector3.zero, missile, 3f, 4);
		return root;
	}

	// What the menu spins: a model only, not the flying ship.
	static GameObject model(string name) {
		GameObject go = new GameObject(name);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		return go;
	}
}
