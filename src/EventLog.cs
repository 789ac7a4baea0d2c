using System;
using System.Collections.Generic;
using UnityEngine;

public static class EventLog {
	public enum Kind { TACTICAL, CONFIG, OBJECTIVE, DEBUG }

	public class Entry {
		public Kind kind;
		public string text;
		public string colour;
	}

	public static List<Entry> entries = new List<Entry>();
	public static event Action<Entry> entryAdded;

	public static void addTactical(string message, string colour) { add(Kind.TACTICAL, message, colour); }
	public static void addConfig(string message, string colour) { add(Kind.CONFIG, message, colour); }
	public static void addObjective(string message, string colour) { add(Kind.OBJECTIVE, message, colour); }
	public static void addDebug(string message, string colour) { add(Kind.DEBUG, message, colour); }

	static void add(Kind kind, string message, string colour) {
		Entry entry = new Entry { kind = kind, text = message, colour = colour };
		entries.Add(entry);
		Debug.Log(kind + ": " + message);
		if (entryAdded != null) entryAdded(entry);
	}

	public static string colorString(string text, string colour) {
		return "<color=" + colour + ">" + text + "</color>";
	}

	public static string red(string text) { return colorString(text, "red"); }
	public static string green(string text) { return colorString(text, "green"); }
	public static string blue(string text) { return colorString(text, "blue"); }
}
