/*
 * Holds colour stops sorted by position in two parallel lists, and blends the pair of stops on
 * either side of a point.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Colour stops along 0..1 (or any range); colours between stops are blended linearly.
/// </summary>
public class ColorSequence {
	List<float> positions = new List<float>();
	List<Color> colors = new List<Color>();

	public void addColor(float position, Color color) {
		int i = 0;
		while (i < positions.Count && positions[i] <= position) i++;
		positions.Insert(i, position);
		colors.Insert(i, color);
	}

	public Color getColor(float t) {
		int last = positions.Count - 1;
		if (t <= positions[0]) return colors[0];
		if (t >= positions[last]) return colors[last];
		int i = 0;
		while (positions[i + 1] <= t) i++;
		return Color.Lerp(colors[i], colors[i + 1], (t - positions[i]) / (positions[i + 1] - positions[i]));
	}
}
