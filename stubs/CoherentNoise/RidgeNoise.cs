// Replaces the CoherentNoise library: ridged multifractal gradient noise, values from 0 up to about 2.
using System;

namespace CoherentNoise.Generation.Fractal
{
	public class RidgeNoise : Generator
	{
		const int Octaves = 6;
		readonly GradientNoise[] octaves = new GradientNoise[Octaves];

		public RidgeNoise(int seed)
		{
			for (int i = 0; i < Octaves; i++) octaves[i] = new GradientNoise(seed + i);
		}

		public override float GetValue(float x, float y, float z)
		{
			float sum = 0, amp = 1, freq = 1, weight = 1;
			for (int i = 0; i < Octaves; i++)
			{
				// Ridges sit where the noise crosses zero; each octave is weighted by the previous
				// one, so detail gathers on the ridges.
				float signal = 1 - MathF.Abs(octaves[i].GetValue(x * freq, y * freq, z * freq));
				signal *= signal * weight;
				weight = Math.Clamp(signal * 2, 0f, 1f);
				sum += signal * amp;
				amp *= 0.5f;
				freq *= 2;
			}
			// Each signal is at most 1 and the amplitudes halve, so the sum stays under 2.
			return sum;
		}
	}
}
