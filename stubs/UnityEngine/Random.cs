// Stand-in for Unity's Random (engine not rebuilt): seedable random numbers (System.Random inside, one sequence per seed).
namespace UnityEngine
{
	public static class Random
	{
		static int sSeed = System.Environment.TickCount;
		static System.Random sRandom = new System.Random(sSeed);

		public static int seed
		{
			get { return sSeed; }
			set { sSeed = value; sRandom = new System.Random(value); }
		}

		// In [0,1], both ends included.
		public static float value { get { return (float)(sRandom.Next(int.MaxValue) / (double)(int.MaxValue - 1)); } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		// min included, max excluded (min returned when they are equal).
		public static int Range(int min, int max) { return min + (int)(sRandom.NextDouble() * ((double)max - min)); }
	}
}
