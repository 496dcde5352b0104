// Stand-in for Unity's Time (engine not rebuilt): frame time kept by Host.Step, scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; internal set; } = 0.02f;
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			deltaTime = 0f;
			time = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
