using UnityEngine;

namespace Soda
{
    /// <summary>
    /// Base of the scene's manager components: the one live instance of T is reachable through
    /// Instance once its Awake has run, and until it is destroyed.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        /// <summary>
        /// The instance whose Awake ran last; null before any has woken and after it is destroyed.
        /// </summary>
        public static T Instance
        {
            get { return _instance; }
        }

        protected virtual void Awake()
        {
            _instance = this as T;
        }

        /// <summary>
        /// Clears Instance only when it is this object, so a newer instance that woke first
        /// stays reachable.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}
