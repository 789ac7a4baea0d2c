using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the example's scenes on the engine stand-in and plays them frame by frame.
static class Play {
	public static readonly string cache = Path.Combine(Path.GetTempPath(), "space-combat-tests", Environment.ProcessId.ToString());

	public static void load(string scene, string cachePath = null) {
		Host.Reset();
		EventLog.entries.Clear();
		Application.temporaryCachePath = cachePath ?? cache;
		Input.SetFrame(mouse: new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
		GameAssets.build();
		GameScenes.register();
		Host.Load(scene);
	}

	// Runs frames until the condition holds, for at most the seconds given.
	public static bool until(Func<bool> condition, float seconds = 30) {
		for (int i = 0; i < seconds / Host.step && !condition(); i++) Host.Frame();
		return condition();
	}

	// Keys down for a frame, then up for a frame.
	public static void press(params KeyCode[] keys) {
		Input.SetFrame(keys);
		Host.Frame();
		Input.SetFrame();
		Host.Frame();
	}

	// The rounds in flight that a craft fired.
	public static Ordinance[] rounds(Craft by, string name = "Laser Bolt") {
		return by.venue.GetComponentsInChildren<Ordinance>().Where(o => o.name == name && o.originator == by).ToArray();
	}

	public static Craft craft(string name) {
		return Venue.venues.Values.SelectMany(v => v.registry.Values).FirstOrDefault(c => c && c.name == name);
	}

	public static bool logged(string text) {
		return EventLog.entries.Any(e => e.text.Contains(text));
	}

	// Genesis once the first wave of raiders is in; unless asked, every autopilot is off and every
	// craft stopped.
	public static void battle(bool autopilots = false) {
		load("Genesis");
		GameScenes.raiders.initialDelay = 0;
		GameScenes.raiders.waveDelay = 0;
		Assert.True(until(() => logged("have arrived") && craft("Alpha 3"), 30));
		Host.Frame();
		if (autopilots) return;
		foreach (Craft c in Venue.venues.Values.SelectMany(v => v.registry.Values)) {
			foreach (PyBehaviour ai in c.GetComponentsInChildren<PyBehaviour>()) ai.gameObject.SetActive(false);
			c.GetComponent<Propulsion>().setThrottle(0);
		}
		Host.Frame();
	}
}
