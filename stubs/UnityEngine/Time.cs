// Stand-in for Unity's Time (the engine is not available here): read from the player loop's simulated clock.
namespace UnityEngine
{
	public static class Time
	{
		private static float m_timeScale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get; private set; }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime = 0.02f;

		public static float timeScale
		{
			get { return m_timeScale; }
			set { m_timeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			deltaTime = step * m_timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			realtimeSinceStartup += step;
		}

		internal static void LevelLoaded() { timeSinceLevelLoad = 0f; }

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0f;
			frameCount = 0;
			m_timeScale = 1f;
		}
	}
}
