using UnityEngine;

namespace Soda
{
    /// <summary>
    /// A singleton component that needs no scene object: the first read of Instance creates a
    /// GameObject named after T carrying the component. Keeping it across scene loads is left to
    /// T itself.
    /// </summary>
    public class HelperSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        /// <summary>
        /// The live instance, created on first use and again after the previous one is destroyed.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return _instance;
            }
        }
    }
}
