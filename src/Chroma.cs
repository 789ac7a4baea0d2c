/*
 * Converts a Color to hue 0..360 and saturation and value 0..100, lets callers shift them, and
 * converts back.
 */
using UnityEngine;

/// <summary>
/// A colour as hue (degrees), saturation and value (0..100), keeping the alpha it was made with.
/// </summary>
public class Chroma {
	float hue;
	float saturation;
	float value;
	float alpha;

	public Chroma(Color c) {
		float max = Mathf.Max(c.r, Mathf.Max(c.g, c.b));
		float min = Mathf.Min(c.r, Mathf.Min(c.g, c.b));
		float d = max - min;
		hue = 0f;
		if (d > 0f) {
			// Ties go to red first: yellow (1,1,0) gives 60 × (1−0)/1 = 60.
			if (max == c.r) hue = 60f * ((c.g - c.b) / d);
			else if (max == c.g) hue = 60f * ((c.b - c.r) / d + 2f);
			else hue = 60f * ((c.r - c.g) / d + 4f);
			// Magenta (1,0,1) gives −60, which becomes 300.
			if (hue < 0f) hue += 360f;
		}
		saturation = max > 0f ? d / max * 100f : 0f;
		value = max * 100f;
		alpha = c.a;
	}

	public void shiftHue(float degrees) {
		// Double modulo wraps negatives, so 10 shifted by −30 gives 340.
		hue = ((hue + degrees) % 360f + 360f) % 360f;
	}

	public void shiftSaturation(float amount) {
		setSaturation(saturation + amount);
	}

	public void shiftValue(float amount) {
		setValue(value + amount);
	}

	public void setSaturation(float s) {
		saturation = Mathf.Clamp(s, 0f, 100f);
	}

	public void setValue(float v) {
		value = Mathf.Clamp(v, 0f, 100f);
	}

	public Color getColor() {
		float v = value / 100f;
		float s = saturation / 100f;
		float h = hue / 60f;
		// With hue 300, h is 5 and f is 0, so q equals v and the result is magenta again.
		int sector = (int)Mathf.Floor(h) % 6;
		float f = h - Mathf.Floor(h);
		float p = v * (1f - s);
		float q = v * (1f - s * f);
		float t = v * (1f - s * (1f - f));
		switch (sector) {
			case 0: return new Color(v, t, p, alpha);
			case 1: return new Color(q, v, p, alpha);
			case 2: return new Color(p, v, t, alpha);
			case 3: return new Color(p, q, v, alpha);
			case 4: return new Color(t, p, v, alpha);
			default: return new Color(v, p, q, alpha);
		}
	}
}
