using UnityEngine.SceneManagement;

namespace Talmenix.Uno
{
    public static class UnoSceneLoader
    {
        /// <summary>
        /// Loads the scene of that name in place of the current one.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
