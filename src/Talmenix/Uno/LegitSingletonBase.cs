using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// Base of the framework's MonoBehaviour singletons (MonoSingleton, LazyMonoSingleton): the
    /// component that wakes last becomes _instance; subclasses do their own set-up in OnAwake.
    /// </summary>
    /// <typeparam name="T">The singleton's own type.</typeparam>
    public abstract class LegitSingletonBase<T> : MonoBehaviour where T : MonoBehaviour
    {
        protected static T _instance;

        protected void Awake()
        {
            _instance = this as T;
            OnAwake();
        }

        /// <summary>
        /// Runs in Awake, after _instance is set.
        /// </summary>
        protected virtual void OnAwake()
        {
        }
    }
}
