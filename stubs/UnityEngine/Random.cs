// Stand-in for Unity's engine API: Random (int Range excludes max, float Range includes it).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static float value { get { return rng.NextInt64(0, (1 << 24) + 1) / (float)(1 << 24); } }

		public static int Range(int min, int max) { return max > min ? min + rng.Next(max - min) : min; }
		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do
				{
					v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				}
				while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}
}
