// Replaces the CoherentNoise library: seeded gradient (Perlin-style) noise, values about -1..1.
using System;

namespace CoherentNoise.Generation
{
	public class GradientNoise : Generator
	{
		readonly int[] perm = new int[512];

		public GradientNoise(int seed)
		{
			for (int i = 0; i < 256; i++) perm[i] = i;
			// Own generator rather than System.Random, so the shuffle is fixed by the seed alone.
			uint s = (uint)seed * 0x9E3779B1u;
			for (int i = 255; i > 0; i--)
			{
				s ^= s << 13; s ^= s >> 17; s ^= s << 5;
				s += 0x6D2B79F5u;
				int j = (int)((s >> 8) % (uint)(i + 1));
				int t = perm[i]; perm[i] = perm[j]; perm[j] = t;
			}
			for (int i = 0; i < 256; i++) perm[i + 256] = perm[i];
		}

		public override float GetValue(float x, float y, float z)
		{
			float fx = MathF.Floor(x), fy = MathF.Floor(y), fz = MathF.Floor(z);
			int X = (int)fx & 255, Y = (int)fy & 255, Z = (int)fz & 255;
			x -= fx; y -= fy; z -= fz;
			float u = Fade(x), v = Fade(y), w = Fade(z);
			int a = perm[X] + Y, aa = perm[a] + Z, ab = perm[a + 1] + Z;
			int b = perm[X + 1] + Y, ba = perm[b] + Z, bb = perm[b + 1] + Z;
			return Lerp(w,
				Lerp(v, Lerp(u, Grad(perm[aa], x, y, z), Grad(perm[ba], x - 1, y, z)),
					Lerp(u, Grad(perm[ab], x, y - 1, z), Grad(perm[bb], x - 1, y - 1, z))),
				Lerp(v, Lerp(u, Grad(perm[aa + 1], x, y, z - 1), Grad(perm[ba + 1], x - 1, y, z - 1)),
					Lerp(u, Grad(perm[ab + 1], x, y - 1, z - 1), Grad(perm[bb + 1], x - 1, y - 1, z - 1))));
		}

		static float Fade(float t) { return t * t * t * (t * (t * 6 - 15) + 10); }

		static float Lerp(float t, float a, float b) { return a + t * (b - a); }

		// One of twelve cube-edge gradient directions, picked by the hash.
		static float Grad(int h, float x, float y, float z)
		{
			h &= 15;
			float u = h < 8 ? x : y;
			float v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
			return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
		}
	}
}
