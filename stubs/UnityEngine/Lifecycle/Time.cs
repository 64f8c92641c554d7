// Stand-in for the Unity engine (UnityEngine): Time, advanced by the player's frames.
namespace UnityEngine
{
	/// <summary>Game time: each frame lasts what the player says, times timeScale.</summary>
	public static class Time
	{
		internal static double s_Time;
		private static float s_DeltaTime;
		private static float s_UnscaledDeltaTime;
		private static int s_FrameCount;
		private static float s_TimeScale = 1f;

		public static float deltaTime { get { return s_DeltaTime; } }
		internal static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		internal static int frameCount { get { return s_FrameCount; } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }

		internal static void Advance(float seconds)
		{
			s_FrameCount++;
			s_UnscaledDeltaTime = seconds;
			s_DeltaTime = seconds * s_TimeScale;
			s_Time += s_DeltaTime;
		}

		internal static void Reset()
		{
			s_Time = 0;
			s_DeltaTime = s_UnscaledDeltaTime = 0f;
			s_FrameCount = 0;
			s_TimeScale = 1f;
		}
	}
}
