// Stand-in for UnityEngine.SceneManagement: scenes are built by the builders that the host registers with the engine.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement {

	public struct Scene {
		readonly string sceneName;

		internal Scene (string name) {
			sceneName = name;
		}

		public string name {
			get { return sceneName ?? ""; }
		}

		public bool isLoaded {
			get { return !string.IsNullOrEmpty (sceneName); }
		}

		public int buildIndex {
			get { return -1; }
		}

		public bool IsValid () {
			return isLoaded;
		}

		public GameObject[] GetRootGameObjects () {
			return Engine.Objects.Where (g => g.transform.parent == null).ToArray ();
		}
	}

	public enum LoadSceneMode {
		Single = 0,
		Additive = 1
	}

	public static class SceneManager {

		internal static Scene activeScene;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static int sceneCount {
			get { return 1; }
		}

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

		public static AsyncOperation LoadSceneAsync (string sceneName) {
			AsyncOperation op = new AsyncOperation ();
			Engine.RequestScene (sceneName);
			Engine.SceneLoaded += Done;
			void Done (string loaded) {
				Engine.SceneLoaded -= Done;
				op.Complete ();
			}
			return op;
		}

		public static AsyncOperation LoadSceneAsync (string sceneName, LoadSceneMode mode) {
			return LoadSceneAsync (sceneName);
		}

		internal static void RaiseSceneLoaded () {
			sceneLoaded?.Invoke (activeScene, LoadSceneMode.Single);
		}
	}
}
