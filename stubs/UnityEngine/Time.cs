// Stand-in for the Unity engine: simulated time, advanced by the frame loop a fixed step per frame.
namespace UnityEngine
{
	public static class Time
	{
		internal static float levelStart;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float timeSinceLevelLoad { get { return time - levelStart; } }

		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			deltaTime = step * timeScale;
			time += deltaTime;
			realtimeSinceStartup += step;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = levelStart = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
