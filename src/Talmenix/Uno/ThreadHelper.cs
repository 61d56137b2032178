using System;
using System.Collections.Generic;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// Runs actions on the main thread: queued actions run in the next Update of a hidden runner
    /// object, which is made on first use (again if destroyed) and kept across scene loads.
    /// </summary>
    public static class ThreadHelper
    {
        private static readonly Queue<Action> _queue = new Queue<Action>();
        private static ThreadHelperRunner _runner;

        public static void QueueOnMainThread(Action action)
        {
            lock (_queue)
            {
                _queue.Enqueue(action);
            }

            if (_runner == null)
            {
                var go = new GameObject("ThreadHelper");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<ThreadHelperRunner>();
            }
        }

        /// <summary>
        /// Runs the actions queued so far; those queued while running wait for the next Update.
        /// </summary>
        internal static void RunQueued()
        {
            Action[] actions;
            lock (_queue)
            {
                actions = _queue.ToArray();
                _queue.Clear();
            }

            foreach (Action action in actions)
            {
                action();
            }
        }
    }

    /// <summary>
    /// The hidden component whose Update empties ThreadHelper's queue.
    /// </summary>
    internal class ThreadHelperRunner : MonoBehaviour
    {
        void Update()
        {
            ThreadHelper.RunQueued();
        }
    }
}
