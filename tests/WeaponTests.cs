/*
 * Runs Alpha 1's WeaponController in a Play.battle to check sync modes, cooldown and ammo, and key
 * bindings logged as CONFIG events. It also checks auto fire, converging aim, and pooling of spent
 * rounds. Each test calls start first, which fills the static fields that the helpers and
 * assertions read. Rounds are counted through Play.rounds, so volley measures only what one call
 * adds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests {
	static Craft mine;
	static WeaponController weapons;

	static void start() {
		Play.battle();
		mine = Play.craft("Alpha 1");
		weapons = mine.GetComponent<WeaponController>();
	}

	// Fires the active system once and counts the rounds it puts out.
	static int volley() {
		int before = Play.rounds(mine).Length;
		weapons.fireActiveWeapon();
		// Rounds still in flight from earlier shots are in both counts and cancel out.
		return Play.rounds(mine).Length - before;
	}

	[Fact]
	public void eachSyncModeFiresItsShareOfTheGuns() {
		start();
		Assert.Equal(WeaponSystem.SyncMode.SEQUENT, weapons.currentSystem().sync);
		// SEQUENT puts out one round, SYNCED four, and STAGGERED two. A staggered volley fired
		// straight after another gives none, and the next comes 0.61 s later.
		Assert.Equal(1, volley());
		// The 1.3 s pause keeps guns that are still cooling from cutting the next mode's count.
		Host.Run(1.3f);
		weapons.setSync(WeaponSystem.SyncMode.SYNCED);
		Assert.Equal(4, volley());
		Host.Run(1.3f);
		weapons.setSync(WeaponSystem.SyncMode.STAGGERED);
		Assert.Equal(2, volley());
		Assert.Equal(0, volley());
		Host.Run(0.61f);
		Assert.Equal(2, volley());
		Assert.Equal(new[] { 5, 0 }, weapons.currentSystem().staggerGroups);
	}

	[Fact]
	public void aGunCoolsDownAndAnEmptyOneStaysSilent() {
		start();
		Weapon gun = weapons.currentSystem().weapons[0];
		// Straight up, where nothing is in the way.
		Vector3 ahead = gun.transform.position + Vector3.up * 100;
		gun.fire(ahead);
		gun.fire(ahead);
		Assert.Single(Play.rounds(mine));
		Assert.False(gun.ready());
		// One extra step past coolDown is needed before ready turns true.
		Host.Run(gun.coolDown + Host.step);
		Assert.True(gun.ready());

		gun.ammo = 1;
		gun.fire(ahead);
		Assert.Equal(0, gun.ammo);
		Host.Run(gun.coolDown);
		// The gun's ammo is 0, so this shot adds nothing. The total stays at the first round plus
		// the one-ammo shot, and the gun still reports not ready.
		gun.fire(ahead);
		Assert.Equal(2, Play.rounds(mine).Length);
		Assert.False(gun.ready());

		// Out of missiles, the missile system is passed over even where only it reaches.
		WeaponSystem missiles = weapons.weaponSystems[1];
		missiles.weapons[0].ammo = 0;
		Assert.False(missiles.hasOrdinance());
		// With missiles empty, activeSystem falls back to 0. Refilled to 4, the same call picks
		// system 1.
		weapons.chooseClosestWeapon(1100, 0);
		Assert.Equal(0, weapons.activeSystem);
		missiles.weapons[0].ammo = 4;
		weapons.chooseClosestWeapon(1100, 0);
		Assert.Equal(1, weapons.activeSystem);
	}

	[Fact]
	public void keysCycleSystemsSyncModesConvergeAndAutoFire() {
		start();
		Play.press(KeyCode.X);
		Play.press(KeyCode.X);
		Play.press(KeyCode.X);
		Play.press(KeyCode.W);
		Play.press(KeyCode.W);
		Play.press(KeyCode.C);
		Play.press(KeyCode.Insert);
		// Three X presses cycle the sync mode, two W presses switch systems, and C and Insert
		// enable converge and auto fire. The array keeps only CONFIG texts, in press order.
		string[] config = EventLog.entries.Where(e => e.kind == EventLog.Kind.CONFIG).Select(e => e.text).ToArray();
		Assert.Equal(new[] {
			"Weapons " + EventLog.blue("STAGGERED"), "Weapons " + EventLog.blue("SYNCED"), "Weapons " + EventLog.blue("SEQUENT"),
			"Missiles " + EventLog.red("ARMED"), "Lasers " + EventLog.red("ARMED"),
			"Converge " + EventLog.green("ENABLED"), "Auto Fire " + EventLog.green("ENABLED")
		}, config);

		// Auto fire shoots once the lead on the target lines up with the nose.
		Assert.Empty(Play.rounds(mine));
		Play.press(KeyCode.R);
		// R picks a target and the ship faces it, so auto fire gets a firing line within 1 s.
		mine.transform.LookAt(mine.GetComponent<ContactManager>().currentTarget().transform);
		Assert.True(Play.until(() => Play.rounds(mine).Length > 0, 1));
	}

	[Fact]
	public void convergingRoundsMeetOnTheNoseJustPastTheTarget() {
		start();
		Play.press(KeyCode.R);
		Craft target = mine.GetComponent<ContactManager>().currentTarget();
		WeaponSystem lasers = weapons.currentSystem();
		weapons.setConverge(true);
		weapons.setSync(WeaponSystem.SyncMode.SYNCED);
		Host.Frame();
		weapons.fireActiveWeapon();
		// The meeting point lies along the lasers' forward, 5 m past the target's distance. A
		// target 400 m off gives a point 405 m ahead, and every bolt must head within 0.5° of it.
		Vector3 meet = lasers.transform.position + lasers.transform.forward * (Vector3.Distance(target.transform.position, lasers.transform.position) + 5);
		foreach (Ordinance bolt in Play.rounds(mine)) {
			Assert.True(Vector3.Angle(bolt.transform.forward, meet - bolt.transform.position) < 0.5f);
		}
	}

	[Fact]
	public void aSpentRoundIsPooledAndReusedAtItsOwnSpeed() {
		start();
		Weapon gun = weapons.currentSystem().weapons[0];
		mine.GetComponent<Propulsion>().setThrottle(1);
		Host.Frame();
		float shipSpeed = mine.GetComponent<Propulsion>().velocity;
		gun.fire(gun.transform.position + Vector3.up * 100);
		Ordinance bolt = Play.rounds(mine).Single();
		// A round's speed is the launch speed of 250 plus the ship's speed, compared to 3
		// decimals.
		Assert.Equal(250 + shipSpeed, bolt.GetComponent<Propulsion>().velocity, 3);
		// Range over launch speed: 1000 m at 250 m/s.
		Host.Run(3.9f);
		Assert.True(bolt.gameObject.activeSelf);
		// At 4 s the round reaches its range, so it is still active at 3.9 s and inactive by 4.1
		// s.
		Host.Run(0.2f);
		Assert.False(bolt.gameObject.activeSelf);

		int made = mine.venue.GetComponentsInChildren<Ordinance>(true).Length;
		gun.fire(gun.transform.position + Vector3.up * 100);
		// An unchanged count of Ordinance, inactive ones included, shows the spent round was
		// reused, and it still carries the ship's speed.
		Assert.Equal(made, mine.venue.GetComponentsInChildren<Ordinance>(true).Length);
		Assert.Equal(250 + shipSpeed, Play.rounds(mine).Single().GetComponent<Propulsion>().velocity, 3);

		// A round pooled when the scene goes gives way to a new one.
		Host.Run(4.1f);
		Play.load(GameScenes.first);
		// After the scene reload, Ordinance.Get still returns a live object.
		Assert.True(Ordinance.Get(gun.ordinance, Vector3.zero, Quaternion.identity));
	}
}
