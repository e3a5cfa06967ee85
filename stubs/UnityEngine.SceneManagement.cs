// Stand-in for the engine's scene loading (namespace UnityEngine.SceneManagement): loading a scene
// ends the current one, all its objects gone, and makes the named one active. No scene file is
// read: whoever loads a scene builds its objects in code.
using System.Linq;

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public string name;
	}

	public static class SceneManager {

		static Scene active = new Scene { name = "" };

		public static Scene GetActiveScene () {
			return active;
		}

		public static void LoadScene (string sceneName) {
			foreach (GameObject o in GameObject.all.ToArray ()) {
				o.Remove ();
			}
			active = new Scene { name = sceneName };
		}
	}
}
