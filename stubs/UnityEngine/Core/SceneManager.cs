// Stand-in for Unity's SceneManager (no Unity on this machine): there are no scene files, so
// loading a scene destroys the current scene's objects (not the DontDestroyOnLoad ones) and raises
// sceneLoaded, where the host builds the new scene's objects.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene _active;
        private static string _pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return _active;
        }

        /// <summary>Loads the scene once the current frame is over (at once outside a frame).</summary>
        public static void LoadScene(string sceneName)
        {
            _pending = sceneName;
            if (!EngineLoop.InFrame) LoadPending();
        }

        internal static void LoadPending()
        {
            if (_pending == null) return;
            string sceneName = _pending;
            _pending = null;
            foreach (GameObject go in GameObject.All.ToArray())
            {
                if (go.transform.parent == null && !go._dontDestroyOnLoad) EngineLoop.DestroyNow(go);
            }
            _active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(_active, LoadSceneMode.Single);
        }

        internal static void ResetState()
        {
            _active = new Scene();
            _pending = null;
            sceneLoaded = null;
        }
    }
}
