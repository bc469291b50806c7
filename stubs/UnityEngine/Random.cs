// Stand-in for UnityEngine.Random (Unity itself cannot run here).
namespace UnityEngine
{
	public static class Random
	{
		// Engine.Reset reseeds it so that runs repeat.
		internal static System.Random rng = new System.Random(0);

		// The upper bound is exclusive, as in Unity.
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return rng.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)rng.NextDouble() * (max - min);
		}
	}
}
