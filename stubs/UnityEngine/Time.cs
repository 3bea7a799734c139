// Stand-in for Unity's Time: a fixed 0.02 s frame, scaled by timeScale; real time runs on while
// the game is paused.
namespace UnityEngine
{
	public static class Time
	{
		static double timeValue, realtimeValue;
		internal static bool inFixedStep;

		public static float timeScale = 1f;

		public static float deltaTime {
			get { return inFixedStep ? fixedDeltaTime : Engine.FrameTime * timeScale; }
		}

		public static float fixedDeltaTime {
			get { return Engine.FrameTime; }
		}

		public static float unscaledDeltaTime {
			get { return Engine.FrameTime; }
		}

		public static float time {
			get { return (float)timeValue; }
		}

		public static float realtimeSinceStartup {
			get { return (float)realtimeValue; }
		}

		public static int frameCount {
			get { return Engine.frameCount; }
		}

		internal static void EndFrame () {
			timeValue += Engine.FrameTime * timeScale;
			realtimeValue += Engine.FrameTime;
		}

		internal static void Reset () {
			timeValue = realtimeValue = 0;
			timeScale = 1f;
		}
	}
}
