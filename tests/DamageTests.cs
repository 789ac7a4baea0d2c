/*
 * These tests play the Genesis battle through the Play helpers. start puts an enemy straight ahead
 * of the player's ship, and shoot fires the ship's first weapon and then runs enough frames for
 * the bolt to land. The checks cover how a bolt's damage is split between shield and hull, what is
 * told when a craft dies, and how power storage feeds the shield and refills. The last test fires
 * a missile and checks that it homes on its target and is removed, along with its homing record,
 * when that target goes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DamageTests {
	/// <summary>
	/// These are shared by start and shoot, and each call to start sets them again. Tests never
	/// overlap because Play turns off parallel test runs.
	/// </summary>
	static Craft mine, enemy;

	// The player's ship, and an enemy 60 m straight ahead of its guns.
	static void start() {
		Play.battle();
		mine = Play.craft("Alpha 1");
		enemy = Play.craft("Raiders 1");
		// The enemy is put 60 m along the ship's forward, so the shot aimed at its position leaves
		// straight along the ship's heading.
		enemy.transform.position = mine.transform.position + mine.transform.forward * 60;
	}

	static void shoot() {
		Weapon gun = mine.GetComponentInChildren<Weapon>();
		gun.fire(enemy.transform.position);
		// Half a second covers the 60 m flight. Waiting out coolDown afterwards means a second
		// call to shoot comes after the gun has cooled.
		Host.Run(0.5f);
		Host.Run(gun.coolDown);
	}

	[Fact]
	public void theShieldAbsorbsABoltThenTheHullTakesTheRest() {
		start();
		DeflectorShield shield = enemy.GetComponentInChildren<DeflectorShield>();
		Destructible cockpit = enemy.GetComponentInChildren<Cockpit>().GetComponent<Destructible>();
		DamageEvent told = null;
		enemy.damageEvent += d => told = d;
		shoot();
		// The shield drops to 75 and the event reports 25 damage. The cockpit keeps 60 fiber, so
		// none of the bolt reached the hull, and no bolt from mine is left in flight.
		Assert.Equal(75, shield.energy);
		Assert.Equal(60, cockpit.fiber);
		Assert.Equal(25, told.damage);
		Assert.Empty(Play.rounds(mine));

		// The shield is emptied, and a frame runs before the second shot.
		shield.energy = 0;
		Host.Frame();
		shoot();
		Assert.True(cockpit.fiber < 60);
		// The history entry must name mine as the originator, and its damage must equal the fiber
		// lost, to within 0.001.
		Assert.Contains(enemy.damageHistory, d => d.originator == mine && Mathf.Abs(d.damage - (60 - cockpit.fiber)) < 0.001f);

		// A part outside any craft smokes when badly hurt, as a craft's part does.
		Destructible rock = new GameObject("rock").AddComponent<Destructible>();
		// One frame runs on the new object before it takes damage.
		Host.Frame();
		rock.takeDamage(new DamageEvent(90, Vector3.zero, null));
		Assert.NotNull(rock.GetComponentInChildren<TrailLineRenderer>());
	}

	[Fact]
	public void losingTheEssentialPartDestroysTheCraftAndEveryoneIsTold() {
		start();
		// With no shield and 1 fiber left in the cockpit, the next hit destroys the craft. The id
		// is saved because the enemy object is gone afterwards.
		enemy.GetComponentInChildren<DeflectorShield>().energy = 0;
		enemy.GetComponentInChildren<Cockpit>().GetComponent<Destructible>().fiber = 1;
		int id = enemy.id;
		Host.Frame();
		shoot();
		// This uses the object's bool conversion, which is false once the craft has been
		// destroyed.
		Assert.False(enemy);
		Assert.Null(mine.venue.lookUp(id));
		Assert.Equal(1, GameScenes.raiders.totalDestroyed);
		Assert.DoesNotContain(enemy, GameScenes.raiders.getCraft());
		Assert.True(Play.logged("Raiders 1</color> has been <color=red>DESTROYED"));
	}

	[Fact]
	public void storagePowersTheShieldAndTrickleRefillsIt() {
		start();
		PowerStorage storage = mine.GetComponent<PowerStorage>();
		DeflectorShield shield = mine.GetComponentInChildren<DeflectorShield>();
		shield.energy = 50;
		storage.charge = 100;
		Play.press(KeyCode.S);
		// Shield 50 and storage 100 become shield 60 and storage 90.2. The 10 drawn from storage
		// is offset by 2 frames × 0.02 s × 5 a second = 0.2 of trickle.
		Assert.Equal(60, shield.energy);
		// Ten drawn, and two frames of trickle at 5 a second.
		Assert.Equal(90.2f, storage.charge, 3);
		Host.Run(1);
		// One more second at 5 a second gives about 95.2. The range allows for frame rounding.
		Assert.InRange(storage.charge, 95.1f, 95.3f);

		storage.charge = 199.95f;
		Host.Frame();
		// A trickle that would pass capacity stops at exactly 200.
		Assert.Equal(200, storage.charge);

		storage.charge = 0;
		shield.energy = 95;
		Play.press(KeyCode.S);
		// With storage empty, the press raises the shield by at most 0.2, whatever trickles in
		// during its frames.
		Assert.InRange(shield.energy, 95f, 95.2f);
	}
}

public class MissileTests {
	[Fact]
	public void aMissileHomesOnItsTargetAndBangsWhenTheTargetGoes() {
		Play.battle();
		Craft mine = Play.craft("Alpha 1");
		Craft target = Play.craft("Raiders 1");
		WeaponController weapons = mine.GetComponent<WeaponController>();
		mine.GetComponent<ContactManager>().setChosenTarget(target.id);
		// Turning 40 degrees sends the missile off pointing away from the target, so its heading
		// has room to close.
		mine.transform.Rotate(0, 40, 0);
		// This cycles the active system, so the shot below leaves as a missile rather than a laser
		// bolt.
		weapons.cycleWeapons();
		// A system's first shot waits its own gap, 3 s for the missiles, from the start of play.
		Assert.True(Play.until(() => Time.time > 3));
		weapons.fireActiveWeapon();
		Ordinance missile = Play.rounds(mine, "Missile").Single();
		Assert.Same(target.gameObject, missile.GetComponent<TargetLocked>().target);
		Assert.Equal(1, mine.getIntelligence().countHoming(target.gameObject));
		float off = Vector3.Angle(missile.transform.forward, target.transform.position - missile.transform.position);

		Host.Run(2);
		// After 2 s the missile's heading must be more than 20 degrees closer to the line to its
		// target.
		Assert.True(Vector3.Angle(missile.transform.forward, target.transform.position - missile.transform.position) < off - 20);
		// Deactivating the target removes the missile by the next frame and clears its homing
		// record.
		target.gameObject.SetActive(false);
		Host.Frame();
		Assert.False(missile.gameObject.activeSelf);
		Assert.Equal(0, mine.getIntelligence().countHoming(target.gameObject));
	}
}
