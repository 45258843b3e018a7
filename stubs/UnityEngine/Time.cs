// Stand-in for Unity's Time (UnityEngine), written for this project: Host.Frame advances it.
namespace UnityEngine
{
	/// <summary>
	/// realtimeSinceStartup adds the host's frame step instead of reading the real clock as Unity
	/// does.
	/// </summary>
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.3333333f;

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = timeSinceLevelLoad = realtimeSinceStartup = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
