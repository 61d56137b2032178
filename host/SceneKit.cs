using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The few ways the host makes scene objects in code, as the scene files would hold them
    /// (there are no scene or prefab assets here).
    /// </summary>
    public static class SceneKit
    {
        /// <summary>An object under parent (or at the root) at a local position.</summary>
        public static GameObject Node(string name, Transform parent = null, Vector3 localPosition = default(Vector3))
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = localPosition;
            return go;
        }

        /// <summary>An object with component T.</summary>
        public static T Add<T>(string name, Transform parent = null, Vector3 localPosition = default(Vector3)) where T : Component
        {
            return Node(name, parent, localPosition).AddComponent<T>();
        }

        /// <summary>A camera; the main one is tagged MainCamera, marker cameras are disabled.</summary>
        public static Camera Camera(string name, Vector3 position, Vector3 euler, bool main = false, Transform parent = null)
        {
            Camera camera = Add<Camera>(name, parent, position);
            camera.transform.localEulerAngles = euler;
            if (main) camera.gameObject.tag = "MainCamera";
            else camera.enabled = false;
            return camera;
        }

        /// <summary>A screen-space UI object with component T centred on a screen point.</summary>
        public static T UI<T>(string name, Vector2 screenPoint, Vector2 size, Transform parent = null) where T : Component
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.position = screenPoint;
            ((RectTransform)go.transform).sizeDelta = size;
            return go.AddComponent<T>();
        }

        /// <summary>A renderer whose materials carry the given names.</summary>
        public static T Renderer<T>(string name, Transform parent, params string[] materials) where T : Renderer
        {
            T renderer = Add<T>(name, parent);
            renderer.materials = Array.ConvertAll(materials, m => new Material(Shader.Find("Standard")) { name = m });
            return renderer;
        }

        /// <summary>An effect item holding one particle system, hidden until played.</summary>
        public static Soda.SodaFactoryEffectItem Effect(string name, Transform parent = null)
        {
            Soda.SodaFactoryEffectItem effect = Add<Soda.SodaFactoryEffectItem>(name, parent);
            effect.Particles = new[] { Add<ParticleSystem>(name + " particles", effect.transform) };
            effect.gameObject.SetActive(false);
            return effect;
        }

        /// <summary>An animator entering defaultState, with trigger transitions "from>to:trigger".</summary>
        public static Animator Animator(GameObject go, string defaultState, params string[] transitions)
        {
            Animator animator = go.AddComponent<Animator>();
            animator.defaultState = defaultState;
            foreach (string t in transitions)
            {
                string[] parts = t.Split('>', ':');
                animator.AddTransition(parts[0].Length == 0 ? null : parts[0], parts[1], parts[2]);
            }
            return animator;
        }

        /// <summary>A box collider of the given size on the object.</summary>
        public static BoxCollider Collider(GameObject go, Vector3 size)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            return box;
        }

        /// <summary>The scene's event system, through which taps and drags reach the game.</summary>
        public static EventSystem EventSystem()
        {
            return Add<EventSystem>("EventSystem");
        }

        /// <summary>A silent clip standing in for a missing sound asset of that length.</summary>
        public static AudioClip SilentClip(string name, float seconds)
        {
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }

        /// <summary>Where an object stands on screen: a UI object's own position, a 3D one's projection.</summary>
        public static Vector2 ScreenPoint(Component target)
        {
            if (target.transform is RectTransform) return target.transform.position;
            return UnityEngine.Camera.main.WorldToScreenPoint(target.transform.position);
        }
    }
}
