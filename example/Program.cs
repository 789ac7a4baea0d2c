using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

// Starts the game as Unity's player would: loads the first scene and runs frames, one frame a line
// of standard input, and shows the game's screen on standard output.
public static class Program {
	static int shownTarget = -1;
	static Venue shownVenue;
	static Dictionary<UnityEngine.Object, float> integrity = new Dictionary<UnityEngine.Object, float>();

	public static void Main() {
		UnityEngine.Random.seed = 1;
		GameAssets.build();
		GameScenes.register();
		EventLog.entryAdded += entry => show(entry.text);
		Host.Load(GameScenes.first);
		string line;
		while ((line = Console.ReadLine()) != null) play(line);
		Input.SetFrame();
		run(5f);
	}

	// A line is the frame's input: KeyCode names, buttons, axis=value, "mouse X Y" and "click",
	// separated by commas; or "wait SECONDS" with nothing held. '#' starts a comment.
	public static void play(string line) {
		line = line.Split('#')[0].Trim();
		if (line == "") return;
		if (line.StartsWith("wait ")) {
			Input.SetFrame();
			run(float.Parse(line.Substring(5), CultureInfo.InvariantCulture));
			return;
		}
		var keys = new List<KeyCode>();
		var buttons = new List<string>();
		var axes = new Dictionary<string, float>();
		Vector3? mouse = null;
		bool click = false;
		foreach (string item in line.Split(',').Select(i => i.Trim())) {
			string[] words = item.Split(' ');
			if (item == "click") click = true;
			else if (words[0] == "mouse") mouse = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
			else if (item.Contains("=")) axes[item.Split('=')[0].Trim()] = float.Parse(item.Split('=')[1], CultureInfo.InvariantCulture);
			else if (Enum.TryParse(item, out KeyCode key)) keys.Add(key);
			else buttons.Add(item);
		}
		Input.SetFrame(keys, buttons, axes, mouse, click);
		run(Host.step);
	}

	static void run(float seconds) {
		for (int i = Mathf.RoundToInt(seconds / Host.step); i > 0; i--) {
			Host.Frame();
			watch();
		}
	}

	static void show(string text) {
		Console.WriteLine(Time.time.ToString("0.0") + " " + Regex.Replace(text, "</?color[^>]*>", ""));
	}

	// The HUD's part of the screen: the player's venue and target, and hits on shields and hull parts.
	static void watch() {
		Craft mine = Player.instance ? Player.instance.gameObject.findInLineage<Craft>() : null;
		if (mine && mine.venue && mine.venue != shownVenue) {
			shownVenue = mine.venue;
			show("Venue: " + shownVenue.name);
		}
		Craft[] crafts = Venue.venues.Values.SelectMany(v => v.registry.Values).Where(c => c).ToArray();
		if (ContactManager.playerTargetId != shownTarget) {
			shownTarget = ContactManager.playerTargetId;
			Craft target = crafts.FirstOrDefault(c => c.id == shownTarget);
			if (target) show("Target: " + target.getName());
		}
		foreach (Craft craft in crafts) {
			foreach (DeflectorShield s in craft.GetComponentsInChildren<DeflectorShield>()) report(craft, s, "shield", s.energy);
			foreach (Destructible d in craft.GetComponentsInChildren<Destructible>()) report(craft, d, d.name.ToLower(), d.fiber);
		}
	}

	static void report(Craft craft, UnityEngine.Object part, string what, float now) {
		now = Mathf.Max(0, now);
		if (integrity.TryGetValue(part, out float before) && now != before) {
			show(string.Format(now < before ? "{0}: {1} hit, {2:0} left" : "{0}: {1} charged to {2:0}", craft.getName(), what, now));
		}
		integrity[part] = now;
	}
}
