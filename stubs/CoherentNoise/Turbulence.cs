// Replaces the CoherentNoise library: a source generator sampled at noise-displaced coordinates.
namespace CoherentNoise.Generation.Displacement
{
	public class Turbulence : Generator
	{
		const float Power = 1f;
		readonly Generator source;
		readonly GradientNoise dx, dy, dz;

		public Turbulence(Generator source, int seed)
		{
			this.source = source;
			// Complemented seeds keep these apart from fractal octaves built on the same seed.
			dx = new GradientNoise(~seed);
			dy = new GradientNoise(~seed - 1);
			dz = new GradientNoise(~seed - 2);
		}

		public override float GetValue(float x, float y, float z)
		{
			return source.GetValue(
				x + dx.GetValue(x, y, z) * Power,
				y + dy.GetValue(x, y, z) * Power,
				z + dz.GetValue(x, y, z) * Power);
		}
	}
}
