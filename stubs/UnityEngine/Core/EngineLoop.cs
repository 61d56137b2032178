// Stand-in for the Unity player's frame loop (no Unity on this machine): a host or a test advances
// simulated time with Step/Run; each frame sends Start, FixedUpdate, Update, resumes coroutines and
// invokes, sends LateUpdate, then destroys what was destroyed during the frame and loads a scene
// that was asked for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static readonly List<KeyValuePair<float, Object>> _pendingDestroy = new List<KeyValuePair<float, Object>>();
        private static bool _inFrame;

        /// <summary>Advances the game by one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            _inFrame = true;
            try
            {
                Time.frameCount++;
                Time.unscaledDeltaTime = deltaTime;
                Time.deltaTime = deltaTime * Time.timeScale;
                Time.time += Time.deltaTime;
                Time.realtimeSinceStartup += deltaTime;
                foreach (Component c in Live())
                {
                    if (!c._started && c._awoken && c.Running)
                    {
                        c._started = true;
                        Send(c, "Start");
                    }
                }
                // FixedUpdate runs exactly once per Step, using the frame's scaled deltaTime.
                // Unity instead runs it at Time.fixedDeltaTime intervals, which can mean zero, one
                // or several calls per frame, and inside FixedUpdate it reports the fixed step as
                // deltaTime.
                SendAll("FixedUpdate");
                SendAll("Update");
                foreach (MonoBehaviour mb in GameObject.All.ToArray().SelectMany(g => g.Components.OfType<MonoBehaviour>().ToArray()))
                {
                    if (!mb._destroyed) mb.Tick();
                }
                SendAll("LateUpdate");
                foreach (KeyValuePair<float, Object> due in _pendingDestroy.ToArray())
                {
                    if (due.Key > Time.time) continue;
                    _pendingDestroy.Remove(due);
                    DestroyNow(due.Value);
                }
            }
            finally
            {
                _inFrame = false;
            }
            SceneManager.LoadPending();
        }

        /// <summary>Runs frames of step seconds until seconds have passed.</summary>
        public static void Run(float seconds, float step = 1f / 30f)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += step) Step(step);
        }

        /// <summary>Destroys every object and starts time again from zero (for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.All.ToArray())
            {
                if (go.transform.parent == null) DestroyNow(go);
            }
            _pendingDestroy.Clear();
            SceneManager.ResetState();
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
        }

        internal static bool InFrame
        {
            get { return _inFrame; }
        }

        private static IEnumerable<Component> Live()
        {
            return GameObject.All.ToArray().SelectMany(g => g.Components.ToArray());
        }

        private static void SendAll(string message)
        {
            foreach (Component c in Live())
            {
                if (c._started && c.Running) Send(c, message);
            }
        }

        /// <summary>Calls a parameterless message method on the component if its type declares one.</summary>
        internal static void Send(Component target, string message)
        {
            MethodInfo method = Find(target.GetType(), message);
            if (method == null) return;
            try
            {
                // The return value is dropped. A Start or other message declared as an IEnumerator
                // therefore never runs its body here, because an iterator's body only runs when it
                // is enumerated. Unity starts such a Start as a coroutine.
                method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
        }

        private static MethodInfo Find(Type type, string name)
        {
            lock (_methods)
            {
                if (!_methods.TryGetValue(type, out Dictionary<string, MethodInfo> byName))
                {
                    _methods[type] = byName = new Dictionary<string, MethodInfo>();
                }
                if (!byName.TryGetValue(name, out MethodInfo found))
                {
                    for (Type t = type; t != null && found == null; t = t.BaseType)
                    {
                        found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
                    }
                    byName[name] = found;
                }
                return found;
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            _pendingDestroy.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.Children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.Components.ToArray()) c.Deactivate();
                foreach (Component c in go.Components.ToArray())
                {
                    if (c._awoken) Send(c, "OnDestroy");
                    c._destroyed = true;
                }
                Transform parent = go.transform.parent;
                if (parent != null) parent.Children.Remove(go.transform);
                go._destroyed = true;
                GameObject.All.Remove(go);
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                c.Deactivate();
                if (c._awoken) Send(c, "OnDestroy");
                c._destroyed = true;
                c.gameObject.Components.Remove(c);
            }
            else
            {
                obj._destroyed = true;
            }
        }
    }
}
