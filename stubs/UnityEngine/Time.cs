// Stand-in for the Unity engine (UnityEngine.Time): advanced by EngineLoop.Step.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		/// <summary>
		/// Equals time here, whereas Unity's fixedTime advances in fixedDeltaTime steps.
		/// </summary>
		public static float fixedTime { get { return time; } }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
