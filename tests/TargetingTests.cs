using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TargetingTests {
	static Craft mine;
	static ContactManager contacts;

	static void start() {
		Play.battle();
		mine = Play.craft("Alpha 1");
		contacts = mine.GetComponent<ContactManager>();
	}

	static string target() {
		Craft c = contacts.currentTarget();
		return c ? c.name : null;
	}

	// The hat acts when pressed and again each half second it is held: held 0.52 s, it acts once.
	static void hat(string axis, float value, float seconds = 0.52f) {
		Input.SetFrame(axisValues: new Dictionary<string, float> { { axis, value } });
		Host.Run(seconds);
		Input.SetFrame();
	}

	[Fact]
	public void nextAndPreviousRunThroughTheVenueSkippingTheShipItself() {
		start();
		List<int> ids = mine.venue.registry.Keys.ToList();
		Assert.Equal(mine.id, ids[0]);
		Play.press(KeyCode.T);
		Assert.Equal(ids[1], contacts.currentTargetId);
		Play.press(KeyCode.T);
		Assert.Equal(ids[2], contacts.currentTargetId);
		hat("Joystick Hat X", -1);
		Assert.Equal(ids[1], contacts.currentTargetId);
		// Back past the first craft, the ship itself, wraps round to the last.
		hat("Joystick Hat X", -1);
		Assert.Equal(ids[4], contacts.currentTargetId);
		hat("Joystick Hat X", 1);
		Assert.Equal(ids[1], contacts.currentTargetId);
		Assert.Equal(contacts.currentTargetId, ContactManager.playerTargetId);

		// Left alone for half a second, the hat takes a one-frame tap, whenever it comes.
		Host.Run(0.52f);
		hat("Joystick Hat X", 1, Host.step);
		Assert.Equal(ids[2], contacts.currentTargetId);
		Host.Run(0.54f);
		hat("Joystick Hat X", 1, Host.step);
		Assert.Equal(ids[3], contacts.currentTargetId);
	}

	[Fact]
	public void nearestPriorityAndRaycastPickEnemies() {
		start();
		int nearest = Play.craft("Raiders 2").id;
		Play.craft("Alpha 2").GetComponent<ContactManager>().setChosenTarget(nearest);
		Play.craft("Alpha 3").GetComponent<ContactManager>().setChosenTarget(nearest);
		Play.press(KeyCode.R);
		Assert.Equal("Raiders 2", target());
		Assert.Equal(3, mine.getIntelligence().countTargeted(nearest));

		// The nearest has pursuers enough: priority takes the next one, and lets go of the old.
		hat("Joystick Hat Y", 1);
		Assert.Equal("Raiders 1", target());
		Assert.Equal(2, mine.getIntelligence().countTargeted(nearest));

		mine.transform.LookAt(Play.craft("Raiders 2").transform);
		Input.SetFrame(heldButtons: new[] { "Fire3" });
		Host.Frame();
		Assert.Equal("Raiders 2", target());

		// Two enemies on one spot are both weighed.
		Play.craft("Raiders 1").transform.position = Play.craft("Raiders 2").transform.position;
		hat("Joystick Hat Y", 1);
		Assert.Equal("Raiders 1", target());
	}

	[Fact]
	public void aDestroyedPursuerNoLongerCounts() {
		start();
		int nearest = Play.craft("Raiders 2").id;
		Play.craft("Alpha 3").GetComponent<ContactManager>().setChosenTarget(nearest);
		Assert.Equal(1, mine.getIntelligence().countTargeted(nearest));
		Play.craft("Alpha 3").craftExplode();
		Host.Frame();
		Assert.Equal(0, mine.getIntelligence().countTargeted(nearest));
	}

	[Fact]
	public void aCraftWithoutEnemiesOrOthersKeepsItsTarget() {
		start();
		Play.craft("Raiders 1").craftExplode();
		Play.craft("Raiders 2").craftExplode();
		Host.Frame();
		Assert.Null(contacts.selectNearestEnemy());
		Assert.Null(contacts.selectPriorityEnemy());
		Assert.Equal(0, contacts.currentTargetId);

		// A target that leaves the venue is dropped.
		contacts.setChosenTarget(Play.craft("Alpha 2").id);
		Play.craft("Alpha 2").craftExplode();
		Host.Frame();
		Assert.Null(contacts.currentTarget());
		Assert.Equal(0, contacts.currentTargetId);
	}
}

public class TravelTests {
	[Fact]
	public void thePlayerTravelsToAnotherVenueAndItsSkyIsShown() {
		Play.battle();
		Craft mine = Play.craft("Alpha 1");
		Venue palentis = Venue.venues["Palentis System"], arthix = Venue.venues["Arthix System"];
		Assert.Equal(0, arthix.after(0));
		Assert.Equal(0, arthix.before(0));

		Play.press(KeyCode.O);
		Assert.True(Play.until(() => mine.venue == arthix, 10));
		Assert.Same(arthix.transform, mine.transform.parent);
		Assert.Same(mine, arthix.lookUp(mine.id));
		Assert.Null(palentis.lookUp(mine.id));
		Assert.All(mine.GetComponentsInChildren<Transform>(), t => Assert.Equal(arthix.complex.near, t.gameObject.layer));
		Assert.True(arthix.GetComponentInChildren<Caelus>().distantCamera.camera.enabled);
		Assert.False(palentis.GetComponentInChildren<Caelus>().distantCamera.camera.enabled);

		// Alone in the venue: there is nothing to cycle to.
		Play.press(KeyCode.T);
		Assert.Equal(0, mine.GetComponent<ContactManager>().currentTargetId);

		Player.instance.travel("Nowhere System");
		Assert.True(Play.logged("Nowhere System is unreachable!"));
		Assert.Same(arthix, mine.venue);
	}
}
