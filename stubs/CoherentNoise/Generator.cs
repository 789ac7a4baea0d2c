// Replaces the CoherentNoise library: the base of every noise generator.
using UnityEngine;

namespace CoherentNoise
{
	public abstract class Generator
	{
		public abstract float GetValue(float x, float y, float z);

		public float GetValue(Vector3 v)
		{
			return GetValue(v.x, v.y, v.z);
		}
	}
}
