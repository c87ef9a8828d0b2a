// Stand-in for Unity's engine API: Time (advanced by Engine.Frame)
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; private set; }
		public static float smoothDeltaTime { get; private set; }
		/// <summary>
		/// This is the sum of unscaled frame steps, not wall-clock time as in Unity, so it stands
		/// still between frames.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static float timeScale = 1f;
		internal static int frames;
		internal static double now, real;

		internal static bool Reached(double due) { return now >= due - 1e-6; }

		internal static void Advance(float dt)
		{
			frames++;
			real += dt;
			deltaTime = dt * timeScale;
			now += (double)dt * timeScale;
			smoothDeltaTime = frames == 1 ? deltaTime : smoothDeltaTime + (deltaTime - smoothDeltaTime) * 0.2f;
		}

		internal static void Reset()
		{
			deltaTime = smoothDeltaTime = 0;
			now = real = 0;
			timeScale = 1f;
			frames = 0;
		}
	}
}
