/*
 * Formats a colour as RRGGBB hex, clamping each channel and dropping alpha.
 */
using UnityEngine;

public static class ColorUtil {
	public static string ColorToHex(Color c) {
		return channel(c.r) + channel(c.g) + channel(c.b);
	}

	static string channel(float f) {
		return Mathf.RoundToInt(Mathf.Clamp01(f) * 255f).ToString("X2");
	}
}
