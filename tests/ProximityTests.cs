/*
 * Checks that a craft's proximity event fires only when another craft comes within its buffer.
 * Also checks that a turret's coverage arc turns with its hull, and that its aim turns at a fixed
 * rate and stops at the arc's edge.
 */
using UnityEngine;
using Xunit;

public class ProximityTests {
	[Fact]
	public void aCraftIsAlertedWhenAnotherComesInsideItsBuffer() {
		Play.battle();
		Craft a = Play.craft("Raiders 1"), b = Play.craft("Raiders 2");
		GameObject alerted = null;
		a.proximityEvent += other => alerted = other;
		Host.Run(1.5f);
		// The starting layout raises no alert in 1.5 s.
		Assert.Null(alerted);
		// Moving a to 30 m from b along x must alert it within 1.5 s.
		a.transform.position = b.transform.position + new Vector3(30, 0, 0);
		Assert.True(Play.until(() => alerted == b.gameObject, 1.5f));
	}
}

public class TurretTests {
	[Fact]
	public void aTurretCoversItsArcAndItsAimStopsAtTheEdge() {
		Play.load(GameScenes.first);
		GameObject hull = new GameObject("hull");
		// Turning the hull 90 degrees points its forward along +x.
		hull.transform.Rotate(0, 90, 0);
		GameObject turret = new GameObject("turret");
		turret.transform.parent = hull.transform;
		turret.transform.localRotation = Quaternion.identity;
		TurretBase mount = turret.AddComponent<TurretBase>();
		TurretAim aim = turret.AddComponent<TurretAim>();
		Host.Frame();

		// The arc turns with the hull, which faces +x.
		Assert.True(mount.pointWithinCoverage(new Vector3(10, 0, 5)));
		Assert.False(mount.pointWithinCoverage(new Vector3(0, 0, 10)));

		aim.turnTowardsPoint(new Vector3(10, 0, 10));
		// 180 degrees a second: one 0.02 s step turns 3.6 degrees.
		Assert.Equal(3.6f, Quaternion.Angle(turret.transform.localRotation, Quaternion.identity), 2);
		for (int i = 0; i < 40; i++) aim.turnTowardsPoint(new Vector3(0, 0, 10));
		// Forty steps would turn 144 degrees, but the aim halts at 45, the arc's edge, with
		// forward along (1, 0, 1).
		Assert.Equal(45f, Quaternion.Angle(turret.transform.localRotation, Quaternion.identity), 1);
		Assert.True(Vector3.Angle(turret.transform.forward, new Vector3(1, 0, 1)) < 1);
	}
}
