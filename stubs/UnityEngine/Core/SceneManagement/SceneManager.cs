// Stand-in for UnityEngine.SceneManagement: scenes are built by the builders that the host registers with the engine.
namespace UnityEngine.SceneManagement {

	public struct Scene {
		readonly string sceneName;

		internal Scene (string name) {
			sceneName = name;
		}

		public string name {
			get { return sceneName ?? ""; }
		}
	}

	public enum LoadSceneMode {
		Single = 0,
		Additive = 1
	}

	public static class SceneManager {

		internal static Scene activeScene;

		public static Scene GetActiveScene () {
			return activeScene;
		}

		// As in Unity, the load happens at the end of the current frame.
		public static void LoadScene (string sceneName) {
			Engine.RequestScene (sceneName);
		}

		public static void LoadScene (string sceneName, LoadSceneMode mode) {
			Engine.RequestScene (sceneName);
		}
	}
}
