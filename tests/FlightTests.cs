/*
 * These tests fly the player's ship in the battle scene. They cover throttle keys and the
 * resulting speed, mouse and joystick steering, the autopilot key that switches the Python pilot
 * on and off, and a wingman's Python pilot closing on a raider and firing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FlightTests {
	[Fact]
	public void throttleKeysSetTheEngineSpeedAndTheShipFliesOnIt() {
		Play.battle();
		Craft ship = Play.craft("Alpha 1");
		Propulsion propulsion = ship.GetComponent<Propulsion>();
		Engine engine = ship.GetComponentInChildren<Engine>();
		Play.press(KeyCode.UpArrow);
		Play.press(KeyCode.UpArrow);
		// Two presses give 0.2, so each press adds 0.1.
		Assert.Equal(0.2f, propulsion.throttle, 4);
		// The craft's speed is the engine curve's value at that throttle.
		Assert.Equal(engine.throttleToThrust.Evaluate(0.2f), propulsion.velocity, 3);

		Vector3 start = ship.transform.position;
		Host.Run(1);
		// One second covers the velocity's distance, along the ship's forward.
		Assert.Equal(propulsion.velocity, Vector3.Distance(start, ship.transform.position), 1);
		Assert.True(Vector3.Angle(ship.transform.forward, ship.transform.position - start) < 0.1f);

		// Three presses down from 0.2 stop at zero instead of going negative.
		for (int i = 0; i < 3; i++) Play.press(KeyCode.DownArrow);
		Assert.Equal(0f, propulsion.throttle);
	}

	[Fact]
	public void theMouseRightOfCentreTurnsTheShipRight() {
		Play.battle();
		Craft ship = Play.craft("Alpha 1");
		// The mouse sits 180 px right of the screen centre.
		Input.SetFrame(mouse: new Vector3(Screen.width / 2f + 180, Screen.height / 2f, 0));
		Host.Run(0.5f);
		Assert.True(ship.transform.forward.x > 0.3f);
		// forward.y stays 0, so the turn stays level.
		Assert.Equal(0f, ship.transform.forward.y, 3);

		// A joystick at start-up leaves the stick, not the mouse, to steer.
		Input.SetJoystickNames("stick");
		Play.battle();
		ship = Play.craft("Alpha 1");
		Input.SetFrame(axisValues: new Dictionary<string, float> { { "Joystick Horizontal", -1 } }, mouse: new Vector3(Screen.width, Screen.height / 2f, 0));
		Host.Run(0.5f);
		Input.SetJoystickNames();
		Assert.True(ship.transform.forward.x < -0.3f);
	}

	[Fact]
	public void theAutopilotKeyTogglesThePythonPilotOnAndOffAgain() {
		Play.battle();
		Craft ship = Play.craft("Alpha 1");
		GameObject pilot = ship.GetComponentsInChildren<PyBehaviour>(true).Single().gameObject;
		Play.press(KeyCode.BackQuote);
		Assert.True(pilot.activeSelf);
		Host.Run(1);
		Assert.NotEqual(0, ship.GetComponent<ContactManager>().currentTargetId);
		// Within a second the autopilot picks a target and sets throttle to 0.8.
		Assert.Equal(0.8f, ship.GetComponent<Propulsion>().throttle, 3);

		Play.press(KeyCode.BackQuote);
		Assert.False(pilot.activeSelf);
		Play.press(KeyCode.BackQuote);
		Assert.True(pilot.activeSelf);
		// Each of the two switch-ons logs its own ENABLED entry.
		Assert.Equal(2, EventLog.entries.Count(e => e.text.Contains("Auto Pilot") && e.text.Contains("ENABLED")));
	}

	[Fact]
	public void thePythonPilotClosesOnAnEnemyAndFires() {
		// Autopilots stay on here, so the wingman must fire within 20 s, at a raider less than 25
		// degrees off its nose.
		Play.battle(autopilots: true);
		Craft wingman = Play.craft("Alpha 2");
		Assert.True(Play.until(() => Play.rounds(wingman).Any(), 20));
		Craft target = wingman.GetComponent<ContactManager>().currentTarget();
		Assert.Same(GameAssets.raiders, target.faction);
		Assert.True(Vector3.Angle(wingman.transform.forward, target.transform.position - wingman.transform.position) < 25);
	}
}
