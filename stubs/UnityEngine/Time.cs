// Stand-in for UnityEngine.Time: advanced by the player loop by a fixed step a frame.
namespace UnityEngine
{
	public static class Time
	{
		static double now;

		public static float deltaTime { get; private set; }

		public static float time { get { return (float)now; } }

		public static float realtimeSinceStartup { get { return (float)now; } }

		public static int frameCount { get; private set; }

		internal static void Advance(float step)
		{
			deltaTime = step;
			now += step;
			frameCount++;
		}

		internal static void Reset()
		{
			now = 0;
			deltaTime = 0;
			frameCount = 0;
		}
	}
}
