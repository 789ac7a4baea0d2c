/*
 * Builds a 16×16 white RGB texture without mipmaps on first use and returns that same instance
 * after that.
 */
using UnityEngine;

public static class TextureUtil {
	static Texture2D icon;

	public static Texture2D defaultIcon() {
		// Unity's null check is also true for a destroyed texture, so in that case it is rebuilt.
		if (icon == null) {
			icon = new Texture2D(16, 16, TextureFormat.RGB24, false);
			Color[] pixels = new Color[16 * 16];
			for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
			icon.SetPixels(pixels);
			icon.Apply();
		}
		return icon;
	}
}
