// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): the host registers each scene
// as a builder, in build index order; a load swaps the scene after the current frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single }

	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		static readonly List<(string name, Action build)> scenes = new ();
		static Scene active;
		static int pending = -1;
		static AsyncOperation loading;

		/// <summary>Adds a scene at the next build index; build makes its objects.</summary>
		public static void Register (string name, Action build) { scenes.Add ((name, build)); }

		public static Scene GetActiveScene () { return active; }
		public static void LoadScene (int sceneBuildIndex) { pending = sceneBuildIndex; }
		public static void LoadScene (string sceneName) {
			int index = scenes.FindIndex (s => s.name == sceneName);
			if (index < 0) Debug.LogError ("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
			else pending = index;
		}

		/// <summary>The progress rises over a few frames; then the scene swaps and the operation is done.</summary>
		public static AsyncOperation LoadSceneAsync (int sceneBuildIndex, LoadSceneMode mode) {
			return loading = new AsyncOperation { index = sceneBuildIndex };
		}

		internal static void EndFrame () {
			if (loading != null && loading.progress >= 0.9f) {
				pending = loading.index;
				loading.progress = 1;
				loading.isDone = true;
				loading = null;
			} else if (loading != null) {
				loading.progress = Math.Min (0.9f, loading.progress + 0.3f);
			}
			if (pending < 0) return;
			int index = pending;
			pending = -1;
			active = new Scene { name = scenes[index].name };
			Engine.Load (scenes[index].build);
		}
	}
}
