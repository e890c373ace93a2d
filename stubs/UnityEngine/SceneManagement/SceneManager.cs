// Stand-in for the engine's scene loading (UnityEngine.SceneManagement): scenes are the builders
// that the host registers with Player.RegisterScene.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Player.activeScene }; }

        /// <summary>Switches at once: the old scene's objects go, but those kept by DontDestroyOnLoad.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Player.LoadScene(sceneName);
        }

        /// <summary>Switches at the start of the next frame, when the operation is done.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Player.pendingLoad = new AsyncOperation { sceneName = sceneName };
            return Player.pendingLoad;
        }
    }
}
