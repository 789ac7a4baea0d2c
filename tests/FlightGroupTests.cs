/*
 * These tests check, in the Genesis battle, that flight groups arrive in named waves and that
 * objectives resolve. The helper objective builds a bare FlightGroup with given totals, creates an
 * Objective over it and calls check once, so objectiveRules can check status rules on those totals
 * alone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlightGroupTests {
	[Fact]
	public void wavesArriveNamedInOrderAndTheNextWaitsForTheLastToGo() {
		Play.battle();
		Venue palentis = Venue.venues["Palentis System"];
		// The first arrivals are three Alpha craft and two Raiders. Names are sorted before
		// comparing, so registry order does not matter.
		Assert.Equal(new[] { "Alpha 1", "Alpha 2", "Alpha 3", "Raiders 1", "Raiders 2" }, palentis.registry.Values.Select(c => c.name).OrderBy(n => n));
		Assert.True(Play.logged("2 new"));
		Craft mine = Play.craft("Alpha 1");
		Assert.Same(Player.instance.gameObject, mine.player);
		// The ship's only Python pilot starts inactive.
		Assert.False(mine.GetComponentsInChildren<PyBehaviour>(true).Single().gameObject.activeSelf);
		Assert.Same(GameAssets.raiders, Play.craft("Raiders 1").faction);

		// With one raider of the wave left, 4 s pass and no third raider arrives.
		Play.craft("Raiders 1").craftExplode();
		Host.Run(4);
		Assert.Null(Play.craft("Raiders 3"));
		Play.craft("Raiders 2").craftExplode();
		// Once both raiders are gone, a wave with one new craft is logged within 5 s.
		Assert.True(Play.until(() => Play.logged("1 new"), 5));
		Assert.NotNull(Play.craft("Raiders 3"));
		Assert.Equal(3, GameScenes.raiders.totalGenerated);
	}

	[Fact]
	public void objectivesCompleteAndFailAsTheBattleGoes() {
		Play.battle();
		Play.craft("Alpha 2").craftExplode();
		Play.craft("Alpha 3").craftExplode();
		// Losing two of the three Alpha craft makes the raiders' first objective fail within 2 s.
		Assert.True(Play.until(() => GameScenes.raiders.objectives[0].status == Objective.Status.FAILED, 2));
		Assert.True(Play.logged("Must"));

		for (int i = 1; i <= 3; i++) {
			// Each raider is waited for, up to 5 s, then destroyed. The third comes only after the
			// first two are gone.
			Assert.True(Play.until(() => Play.craft("Raiders " + i), 5));
			Play.craft("Raiders " + i).craftExplode();
		}
		Assert.True(Play.until(() => GameScenes.alpha.objectives[0].status == Objective.Status.COMPLETE, 2));
		Assert.Equal(3, GameScenes.raiders.totalDestroyed);
	}

	static Objective objective(Objective.FlightGroupState state, float percent, int total, int destroyed, int departed) {
		FlightGroup group = new GameObject().AddComponent<FlightGroup>();
		group.totalCraft = total;
		group.totalDestroyed = destroyed;
		group.totalDeparted = departed;
		Objective o = new Objective { flightGroup = group, state = state, percent = percent };
		// The status is computed once, from the totals set above.
		o.check();
		return o;
	}

	[Fact]
	public void objectiveRules() {
		Play.load(GameScenes.first);
		// 3 of 4 destroyed reaches 0.75, so the objective completes. With 2 destroyed and 1
		// departed, the one craft left could still make 3 of 4, so it stays in progress.
		Assert.Equal(Objective.Status.COMPLETE, objective(Objective.FlightGroupState.DESTROYED, 0.75f, 4, 3, 0).status);
		Assert.Equal(Objective.Status.INPROGRESS, objective(Objective.FlightGroupState.DESTROYED, 0.75f, 4, 2, 1).status);
		// Two of four gone leaves too few to reach three quarters.
		Assert.Equal(Objective.Status.FAILED, objective(Objective.FlightGroupState.DESTROYED, 0.75f, 4, 0, 2).status);
		// All must survive: one loss fails.
		Assert.Equal(Objective.Status.FAILED, objective(Objective.FlightGroupState.SURVIVE, 1f, 4, 1, 0).status);
		// Half must survive: losing exactly half does not fail, and half departed completes.
		Assert.Equal(Objective.Status.INPROGRESS, objective(Objective.FlightGroupState.SURVIVE, 0.5f, 4, 2, 0).status);
		Assert.Equal(Objective.Status.COMPLETE, objective(Objective.FlightGroupState.SURVIVE, 0.5f, 4, 0, 2).status);

		// Raising departures to 3 and checking again leaves the objective FAILED.
		Objective solved = objective(Objective.FlightGroupState.SURVIVE, 1f, 4, 1, 0);
		solved.flightGroup.totalDeparted = 3;
		solved.check();
		Assert.Equal(Objective.Status.FAILED, solved.status);
	}
}
