using System;
using UnityEngine;
using CoherentNoise;

/// <summary>
/// Seeded picks read from a noise generator: one generator and seed always give the same result.
/// </summary>
public static class NoiseExtensions {

	public static float genRange(this Generator noise, float min, float max, int seed) {
		return min + (max - min) * pick(noise, seed, 0);
	}

	// max is excluded (also when min > max), so genRange(0, n, seed) can index n choices.
	public static int genRange(this Generator noise, int min, int max, int seed) {
		return min + (int)((max - min) * (double)pick(noise, seed, 0));
	}

	public static Color genColor(this Generator noise, int seed) {
		return new Color(pick(noise, seed, 0), pick(noise, seed, 1), pick(noise, seed, 2), 1f);
	}

	public static Vector3 onUnitCircle(this Generator noise, int seed) {
		float a = pick(noise, seed, 0) * MathF.PI * 2;
		return new Vector3(MathF.Cos(a), 0, MathF.Sin(a));
	}

	public static Vector3 onUnitSphere(this Generator noise, int seed) {
		// An even height and bearing spread points evenly over the sphere.
		float y = pick(noise, seed, 0) * 2 - 1;
		float a = pick(noise, seed, 1) * MathF.PI * 2;
		float r = MathF.Sqrt(1 - y * y);
		return new Vector3(r * MathF.Cos(a), y, r * MathF.Sin(a));
	}

	// FNV-1a over the characters; string.GetHashCode changes from process to process.
	public static int checkSum(this string s) {
		uint h = 2166136261u;
		foreach (char c in s) {
			h = (h ^ c) * 16777619u;
		}
		return (int)h;
	}

	// Reads the noise at a point made from the seed and turns the sample into 0..1 (1 excluded).
	// Noise values bunch near zero, so the sample's bits are mixed for an even spread; the seed is
	// mixed in too, so equal samples (such as clamped ones) still give different picks.
	static float pick(Generator noise, int seed, int channel) {
		float v = noise.GetValue(coord(seed, channel * 3), coord(seed, channel * 3 + 1), coord(seed, channel * 3 + 2));
		return (mix((uint)BitConverter.SingleToInt32Bits(v) ^ mix((uint)seed + (uint)channel)) >> 8) / 16777216f;
	}

	// A coordinate in 0..1000 with a fractional part, so samples avoid the lattice points.
	static float coord(int seed, int axis) {
		return (mix((uint)seed * 0x9E3779B1u + (uint)axis) % 100000u) * 0.01f + 0.005f;
	}

	static uint mix(uint h) {
		h ^= h >> 16; h *= 0x7FEB352Du;
		h ^= h >> 15; h *= 0x846CA68Bu;
		return h ^ (h >> 16);
	}
}
