/*
 * These unit checks cover game rules one by one, mostly on objects built by hand. They test target
 * and homing bookkeeping in SharedIntelligence, PursuitRealism's lead and heading memory,
 * PowerStorage limits, colour blending and hue wrapping, and seeded noise ranges. They also check
 * the PlanetQuirk mesh shape and the EventLog's order and notification.
 */
using System.Linq;
using CoherentNoise.Generation.Fractal;
using UnityEngine;
using Xunit;

public class RuleTests {
	[Fact]
	public void sharedIntelligenceCountsPursuersAndHomers() {
		Play.load(GameScenes.first);
		SharedIntelligence si = new SharedIntelligence();
		// Setting the same pair twice counts once, so target 7 has two trackers.
		si.setTarget(7, 1);
		si.setTarget(7, 2);
		si.setTarget(7, 2);
		si.setTarget(8, 1);
		Assert.Equal(2, si.countTargeted(7));
		si.removeTarget(7, 2);
		Assert.Equal(1, si.countTargeted(7));
		// Removing tracker 1 clears it from every target, so both 7 and 8 drop to zero.
		si.removeTracker(1);
		Assert.Equal(0, si.countTargeted(7));
		Assert.Equal(0, si.countTargeted(8));
		// Removing a pair that was never set is allowed and leaves 99 at zero.
		si.removeTarget(99, 1);
		Assert.Equal(0, si.countTargeted(99));

		GameObject target = new GameObject("target"), missile = new GameObject("missile");
		si.addHoming(target, missile);
		Assert.Equal(1, si.countHoming(target));
		Assert.Contains(missile, si.getHoming(target));
		// The first removal reports true, and a repeat reports false.
		Assert.True(si.removeHoming(missile));
		Assert.False(si.removeHoming(missile));
		Assert.Equal(0, si.countHoming(target));
		// A key with no homing entry gives null.
		Assert.Null(si.getHoming(missile));

		GameObject other = new GameObject("other");
		// A missile recorded against two targets is removed from both by one call.
		si.addHoming(target, missile);
		si.addHoming(other, missile);
		Assert.True(si.removeHoming(missile));
		Assert.Equal(0, si.countHoming(target));
		Assert.Equal(0, si.countHoming(other));
	}

	[Fact]
	public void pursuitRealismLeadsAlongTheRememberedHeading() {
		Play.load(GameScenes.first);
		Host.Run(0.5f);
		GameObject target = new GameObject("target");
		target.transform.position = new Vector3(0, 0, 100);
		PursuitRealism p = new PursuitRealism { target = target, reactiveness = 0.9f };
		Vector3 aim = p.step(Vector3.zero, 100);
		// The lead swings with the time as PingPong(Time.time, 2) - 0.1. At about 0.5 s it is
		// about 0.4, so the aim sits near (0, 0, 140).
		Assert.Equal(Mathf.PingPong(Time.time, 2f) - 0.1f, p.leadImagination);
		Assert.Equal(target.transform.position + Vector3.forward * p.leadImagination * 100, aim);

		// A small turn is not believed yet; a sharp one is.
		target.transform.Rotate(0, 10, 0);
		p.step(Vector3.zero, 100);
		Assert.Equal(Vector3.forward, p.predictedForward);
		target.transform.Rotate(0, 80, 0);
		p.step(Vector3.zero, 100);
		Assert.Equal(target.transform.forward, p.predictedForward);

		// Close in, the last intercept stands.
		Vector3 last = p.predictedIntercept;
		target.transform.position = new Vector3(50, 0, 0);
		Assert.Equal(last, p.step(Vector3.zero, 10));
	}

	[Fact]
	public void powerStorageDrawsWhatItHasAndFillsToCapacity() {
		Play.load(GameScenes.first);
		PowerStorage storage = new GameObject().AddComponent<PowerStorage>();
		storage.charge = 30;
		// Asking for 50 with 30 stored gives 30. A negative charge gives 0 and is reset to 0.
		Assert.Equal(30, storage.draw(50));
		Assert.Equal(0, storage.charge);
		storage.charge = -10;
		Assert.Equal(0, storage.draw(5));
		Assert.Equal(0, storage.charge);
		// Trickle stops at the 200 capacity, and a negative trickle takes charge away.
		storage.trickle(500);
		Assert.Equal(200, storage.charge);
		Assert.Equal(0, storage.availableSpace());
		storage.trickle(-50);
		Assert.Equal(150, storage.charge);
	}

	[Fact]
	public void colourSequencesAndChromaBlendAndWrap() {
		ColorSequence seq = new ColorSequence();
		// Stops added out of order are still blended by position. Below 0 gives the first colour,
		// above 1 the last, and 0.25 is halfway between red and green.
		seq.addColor(1f, Color.blue);
		seq.addColor(0f, Color.red);
		seq.addColor(0.5f, Color.green);
		Assert.Equal(Color.red, seq.getColor(-1));
		Assert.Equal(new Color(0.5f, 0.5f, 0), seq.getColor(0.25f));
		Assert.Equal(new Color(0, 0.5f, 0.5f), seq.getColor(0.75f));
		Assert.Equal(Color.blue, seq.getColor(2));

		Chroma c = new Chroma(new Color(1, 0, 0, 0.5f));
		// Hue wraps around: red at 0 minus 120 gives blue at 240, and 240 + 600 = 840, which wraps
		// to 120, green. Alpha is kept throughout.
		c.shiftHue(-120);
		Assert.Equal(new Color(0, 0, 1, 0.5f), c.getColor());
		c.shiftHue(600);
		Assert.Equal(new Color(0, 1, 0, 0.5f), c.getColor());
		// Saturation stops at 0, giving white. The value of 150 must be clamped to 100, since less
		// 50 it gives grey at 0.5.
		c.shiftSaturation(-150);
		Assert.Equal(new Color(1, 1, 1, 0.5f), c.getColor());
		c.setValue(150);
		c.shiftValue(-50);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), c.getColor());
	}

	[Fact]
	public void noiseHelpersGiveOneValueASeedWithinTheirRanges() {
		PinkNoise noise = new PinkNoise(42);
		// The same seed gives the same value, and a different seed gives another.
		Assert.Equal(noise.genRange(0f, 1f, 7), new PinkNoise(42).genRange(0f, 1f, 7));
		Assert.NotEqual(noise.genRange(0f, 1f, 7), noise.genRange(0f, 1f, 8));
		// Over 500 seeds the integer form reaches every value from 0 to 4 but never 5.
		int[] picks = Enumerable.Range(0, 500).Select(seed => noise.genRange(0, 5, seed)).ToArray();
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, picks.Distinct().OrderBy(i => i));
		// With bounds reversed, the integer form stays within -29 to -20, while the float form may
		// reach -30.
		Assert.All(Enumerable.Range(0, 500), seed => Assert.InRange(noise.genRange(-20, -30, seed), -29, -20));
		Assert.All(Enumerable.Range(0, 500), seed => Assert.InRange(noise.genRange(-20f, -30f, seed), -30f, -20f));
		Assert.Equal(1f, noise.onUnitSphere(3).magnitude, 4);
		// onUnitCircle lies in the x-z plane, with length 1.
		Assert.Equal(0f, noise.onUnitCircle(3).y);
		Assert.Equal(1f, noise.onUnitCircle(3).magnitude, 4);
		// checkSum depends on the text, not the string instance.
		Assert.Equal("Palentis System".checkSum(), string.Concat("Palentis", " System").checkSum());
		Assert.NotEqual("Palentis System".checkSum(), "Arthix System".checkSum());
	}

	[Fact]
	public void planetQuirkBuildsAHexagonalFanAroundItsCore() {
		Play.load(GameScenes.first);
		PlanetQuirk quirk = new GameObject("quirk").AddComponent<PlanetQuirk>();
		quirk.coreNormal = new Vector3(0, 10, 0);
		// With no levels the fan is 6 facets × 3 vertices = 18, indexed 0 to 17 in order.
		quirk.levels = 0;
		Host.Run(0.04f);
		Mesh mesh = quirk.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(18, mesh.vertexCount);
		Assert.Equal(Enumerable.Range(0, 18), mesh.triangles);
		Vector3[] v = mesh.vertices;
		for (int f = 0; f < 6; f++) {
			Vector3 a = v[3 * f + 1] - v[3 * f], b = v[3 * f + 2] - v[3 * f];
			// Each facet starts at the core point, and its two edges are equal, perpendicular to
			// the normal and 60 degrees apart.
			Assert.Equal(quirk.coreNormal, v[3 * f]);
			Assert.Equal(a.magnitude, b.magnitude, 3);
			Assert.Equal(0f, Vector3.Dot(a, quirk.coreNormal), 2);
			Assert.Equal(60f, Vector3.Angle(a, b), 1);
		}
		// The last vertex equals the first rim vertex, closing the fan.
		Assert.Equal(v[1], v[17]);
	}

	[Fact]
	public void planetQuirkSplitsEachFacetInFourPerLevel() {
		Play.load(GameScenes.first);
		PlanetQuirk quirk = new GameObject("quirk").AddComponent<PlanetQuirk>();
		quirk.coreNormal = new Vector3(0, 10, 0);
		Host.Run(0.04f);
		Vector3[] v = quirk.GetComponent<MeshFilter>().sharedMesh.vertices;
		// 6 × 16 × 3 = 288 vertices means 16 pieces per facet, two splits into four.
		Assert.Equal(6 * 16 * 3, v.Length);
		// A rebuild starts from nothing.
		quirk.dirty = true;
		Host.Frame();
		// A rebuild gives the same count rather than adding to the old mesh.
		Assert.Equal(v.Length, quirk.GetComponent<MeshFilter>().sharedMesh.vertexCount);
		// Every piece keeps the fan's winding.
		for (int t = 0; t < v.Length; t += 3) {
			// Each triangle's normal points along coreNormal.
			Assert.True(Vector3.Dot(Vector3.Cross(v[t + 1] - v[t], v[t + 2] - v[t]), quirk.coreNormal) > 0);
		}
	}

	[Fact]
	public void theEventLogKeepsEntriesInOrderAndTellsTheScreen() {
		EventLog.entries.Clear();
		EventLog.Entry told = null;
		System.Action<EventLog.Entry> screen = e => told = e;
		EventLog.entryAdded += screen;
		EventLog.addTactical("one", "gray");
		EventLog.addObjective(EventLog.green("two"), "white");
		// The handler is removed so later tests are not reported to it.
		EventLog.entryAdded -= screen;
		Assert.Equal(new[] { EventLog.Kind.TACTICAL, EventLog.Kind.OBJECTIVE }, EventLog.entries.Select(e => e.kind));
		Assert.Equal("<color=green>two</color>", told.text);
		Assert.Equal("white", told.color);
		// (1, 0.4, 0.2) in hex is FF6633: 0.4 × 255 = 102 = 0x66, and 0.2 × 255 = 51 = 0x33.
		Assert.Equal("<color=#FF6633>x</color>", EventLog.colorString("x", "#" + ColorUtil.ColorToHex(new Color(1f, 0.4f, 0.2f))));
	}
}
