// Stand-in for the Unity engine: Random, a source of random numbers (a fixed seed, so runs repeat).
using System;

namespace UnityEngine
{
	public sealed class Random
	{
		private const int DefaultSeed = 12345;
		private static System.Random s_Rng = new System.Random(DefaultSeed);

		// 0..1, both ends included.
		public static float value
		{
			get { return s_Rng.Next(0x1000001) / (float)0x1000000; }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min..max-1; min when max <= min.
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return s_Rng.Next(min, max);
		}

		public static Quaternion rotation
		{
			get
			{
				// Shoemake's uniform random unit quaternion.
				float u1 = value, u2 = value * 2f * Mathf.PI, u3 = value * 2f * Mathf.PI;
				float a = Mathf.Sqrt(1f - u1), b = Mathf.Sqrt(u1);
				return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
			}
		}
	}
}
