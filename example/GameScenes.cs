/*
 * Registers three named scene builders with Host.Scene: Boot holds the GameManager, GameMenu shows
 * the two spinning models, and Genesis sets up two venues and two opposing flight groups with
 * their objectives. The lambdas read GameAssets fields only when they run, so those fields must be
 * set by then.
 */
using UnityEngine;

// The game's scenes, built in code in their plainest form: what Unity keeps as scene files.
public static class GameScenes {
	public const string first = "Boot";
	public static FlightGroup alpha, raiders;

	public static void register() {
		Host.Scene(first, () => new GameObject("GameManager").AddComponent<GameManager>());
		Host.Scene("GameMenu", () => {
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			// The camera sits 30 back on z, facing the models at x -10 and 10.
			cam.transform.position = new Vector3(0, 0, -30);
			spin(GameAssets.falconModel, new Vector3(-10, 0, 0));
			spin(GameAssets.hawkModel, new Vector3(10, 0, 0));
		});
		Host.Scene("Genesis", () => {
			Venue palentis = venue("Palentis System");
			venue("Arthix System");
			// A null shipType leaves alpha's ship choice to FlightGroup; the player's rig is
			// attached after group() returns.
			alpha = group("Alpha", GameAssets.alliance, palentis, null, 3, 3, Vector3.zero);
			alpha.playerController = GameAssets.playerController;
			// Raiders start 600 ahead on z and send 3 Hawks in waves of 2, while alpha sends all 3
			// at once.
			raiders = group("Raiders", GameAssets.raiders, palentis, Resources.Load("Hawk") as GameObject, 3, 2, new Vector3(0, 0, 600));
			// A percent of 1f means all of raiders; 0.5f means half of alpha.
			objective(alpha, raiders, Objective.FlightGroupState.DESTROYED, 1f);
			objective(raiders, alpha, Objective.FlightGroupState.SURVIVE, 0.5f);
		});
	}

	static void spin(GameObject model, Vector3 at) {
		GameObject go = new GameObject(model.name + " Spin");
		go.transform.position = at;
		go.AddComponent<DemoSpin>().shipType = model;
	}

	static Venue venue(string name) {
		Venue v = new GameObject(name).AddComponent<Venue>();
		GameObject sky = new GameObject("Caelus");
		sky.transform.parent = v.transform;
		// The sky child keeps a reference back to its venue.
		sky.AddComponent<Caelus>().venue = v;
		return v;
	}

	static FlightGroup group(string name, Faction faction, Venue origin, GameObject shipType, int total, int waveSize, Vector3 at) {
		GameObject go = new GameObject(name);
		go.transform.position = at;
		FlightGroup g = go.AddComponent<FlightGroup>();
		g.groupName = name;
		g.faction = faction;
		g.originationVenue = origin;
		g.shipType = shipType;
		g.totalCraft = total;
		g.waveSize = waveSize;
		// Every group gets the same delays.
		g.initialDelay = 5;
		g.waveDelay = 3;
		return g;
	}

	static void objective(FlightGroup owner, FlightGroup on, Objective.FlightGroupState state, float percent) {
		owner.objectives.Add(new Objective { flightGroup = on, state = state, percent = percent });
	}
}
