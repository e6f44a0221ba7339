// Stand-in for Unity (UnityEngine.SceneManagement): scenes are built by the host's registered builders
// (EngineHost.Scenes), as a scene file would be; an unknown scene loads empty.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        internal static Scene active = new Scene("");
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>Loads at the end of the current frame (at once when the host calls it between frames).</summary>
        public static void LoadScene(string sceneName)
        {
            if (Engine.inFrame) Engine.pendingScene = sceneName; else Engine.LoadNow(sceneName);
        }

        /// <summary>Progress stops at 0.9 until allowSceneActivation; then the scene is swapped and the operation is done.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { scene = sceneName };
            Engine.loads.Add(op);
            return op;
        }

        internal static void Loaded(Scene s) => sceneLoaded?.Invoke(s, LoadSceneMode.Single);
        internal static void Clear() { sceneLoaded = null; active = new Scene(""); }
    }
}
