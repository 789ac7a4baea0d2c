/*
 * Each entry is appended to entries, written to Debug.Log, then passed to entryAdded subscribers.
 * The helpers wrap text in rich-text colour tags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EventLog {
	public enum Kind { TACTICAL, CONFIG, OBJECTIVE, DEBUG }

	public class Entry {
		public Kind kind;
		public string text;
		public string color;
	}

	public static List<Entry> entries = new List<Entry>();
	/// <summary>
	/// Program subscribes here and strips the colour tags before printing.
	/// </summary>
	public static event Action<Entry> entryAdded;

	public static void addTactical(string message, string color) {
		add(Kind.TACTICAL, message, color);
	}

	public static void addConfig(string message, string color) {
		add(Kind.CONFIG, message, color);
	}

	public static void addObjective(string message, string color) {
		add(Kind.OBJECTIVE, message, color);
	}

	public static void addDebug(string message, string color) {
		add(Kind.DEBUG, message, color);
	}

	static void add(Kind kind, string message, string color) {
		Entry entry = new Entry { kind = kind, text = message, color = color };
		entries.Add(entry);
		Debug.Log(kind + ": " + message);
		// Handlers run after the append, so entries already holds the new entry.
		if (entryAdded != null) entryAdded(entry);
	}

	public static string colorString(string text, string color) {
		// The color field on Entry is stored separately; tags appear in the text only when a
		// caller builds it with these helpers.
		return "<color=" + color + ">" + text + "</color>";
	}

	public static string red(string text) {
		return colorString(text, "red");
	}

	public static string green(string text) {
		return colorString(text, "green");
	}

	public static string blue(string text) {
		return colorString(text, "blue");
	}
}
