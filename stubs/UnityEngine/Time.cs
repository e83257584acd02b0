// Stand-in for the Unity engine: simulated time, advanced by the frame loop a fixed step per frame; realtimeSinceStartup
// is the real clock, as in Unity.
namespace UnityEngine
{
	public static class Time
	{
		internal static float levelStart;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float timeSinceLevelLoad { get { return time - levelStart; } }

		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			deltaTime = step * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = levelStart = 0f;
			clock.Restart();
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
