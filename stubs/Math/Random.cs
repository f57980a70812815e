// Stand-in for UnityEngine.Random (the engine is not here): a pseudo-random generator with the
// engine's ranges (int Range excludes max, float Range and value include both ends).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
		public static int Range(int minInclusive, int maxExclusive) => maxExclusive > minInclusive ? rng.Next(minInclusive, maxExclusive) : minInclusive;
	}
}
