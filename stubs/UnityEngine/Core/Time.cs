// Stand-in for UnityEngine.Time: simulated time advanced by the engine's frame loop.
namespace UnityEngine {

	public static class Time {

		static float scale = 1f;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		internal static float levelLoadTime;

		public static float smoothDeltaTime {
			get { return deltaTime; }
		}

		public static float fixedTime {
			get { return time; }
		}

		public static float timeSinceLevelLoad {
			get { return time - levelLoadTime; }
		}

		public static float timeScale {
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static void Advance (float dt) {
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * scale;
			time += deltaTime;
			unscaledTime += dt;
			realtimeSinceStartup += dt;
		}

		internal static void Reset () {
			scale = 1f;
			deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = levelLoadTime = 0f;
			frameCount = 0;
		}
	}
}
