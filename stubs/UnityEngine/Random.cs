// Stand-in for the Unity engine (UnityEngine.Random): a seedable System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Random = new System.Random();
		static int s_Seed;

		public static int seed { get { return s_Seed; } set { s_Seed = value; s_Random = new System.Random(value); } }
		public static float value { get { return (float)s_Random.NextDouble(); } }
		// The int form leaves out max; the float form includes both ends.
		public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * (float)s_Random.NextDouble(); }
		public static int RandomRange(int min, int max) { return Range(min, max); }
	}
}
