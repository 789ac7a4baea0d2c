// Replaces the CoherentNoise library: fractal sum of gradient noise octaves, values within -1..1.
using System;

namespace CoherentNoise.Generation.Fractal
{
	public class PinkNoise : Generator
	{
		const int Octaves = 6;
		readonly GradientNoise[] octaves = new GradientNoise[Octaves];

		public PinkNoise(int seed)
		{
			for (int i = 0; i < Octaves; i++) octaves[i] = new GradientNoise(seed + i);
		}

		public override float GetValue(float x, float y, float z)
		{
			float sum = 0, amp = 1, freq = 1;
			for (int i = 0; i < Octaves; i++)
			{
				sum += octaves[i].GetValue(x * freq, y * freq, z * freq) * amp;
				amp *= 0.5f;
				freq *= 2;
			}
			return Math.Clamp(sum, -1f, 1f);
		}
	}
}
