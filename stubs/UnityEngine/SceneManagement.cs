// Stand-in for the Unity engine (UnityEngine.SceneManagement): scene loads by name or build index.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    /// <summary>LoadScene loads on the next frame; LoadSceneAsync over several frames with progress. A Single load
    /// drops every object that DontDestroyOnLoad did not keep; sceneLoaded then lets the engine's part build the scene.</summary>
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static int sceneCount => Engine.sceneCount;
        public static Scene GetActiveScene() => Engine.activeScene;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(Index(sceneName), mode);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (Valid(sceneBuildIndex)) Engine.QueueLoad(sceneBuildIndex, mode, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(Index(sceneName), mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Valid(sceneBuildIndex)) return null;
            var op = new AsyncOperation { pending = true, _progress = 0f };
            Engine.QueueLoad(sceneBuildIndex, mode, op);
            return op;
        }

        private static int Index(string name)
        {
            // Only an entry of Engine.scenes equal to the given string is found here; Unity's
            // LoadScene also accepts a scene path.
            int i = Engine.scenes.IndexOf(name);
            if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return i;
        }

        private static bool Valid(int index)
        {
            if (index >= 0 && index < Engine.scenes.Count) return true;
            if (index >= Engine.scenes.Count) Debug.LogError("Cannot load scene: Invalid scene with build index " + index);
            return false;
        }

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode) => sceneLoaded?.Invoke(scene, mode);
        internal static void ClearListeners() => sceneLoaded = null;
    }
}
