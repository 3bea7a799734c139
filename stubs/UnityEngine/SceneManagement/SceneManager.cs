// Stand-in for Unity's SceneManager: scenes are builders in code that the host registers by name.
// A load (on the next frame) destroys every root object not kept by DontDestroyOnLoad, then builds
// the named scene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string sceneName;

		public string name {
			get { return sceneName; }
		}
	}

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		static string active;
		static string pending;
		static AsyncOperation pendingOperation;

		// Stand-in only: the host's scene builders.
		public static void RegisterScene (string name, Action build) {
			builders [name] = build;
		}

		public static Scene GetActiveScene () {
			Scene s = new Scene ();
			s.sceneName = active;
			return s;
		}

		public static void LoadScene (string sceneName) {
			LoadSceneAsync (sceneName);
		}

		public static AsyncOperation LoadSceneAsync (string sceneName) {
			if (!builders.ContainsKey (sceneName)) {
				Debug.LogError ("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			pending = sceneName;
			pendingOperation = new AsyncOperation ();
			return pendingOperation;
		}

		internal static void LoadPending () {
			if (pending == null)
				return;
			string name = pending;
			AsyncOperation operation = pendingOperation;
			pending = null;
			pendingOperation = null;
			Engine.UnloadScene ();
			active = name;
			Engine.BuildScene (builders [name]);
			operation.done = true;
		}

		internal static void Reset () {
			active = null;
			pending = null;
			pendingOperation = null;
		}
	}
}
