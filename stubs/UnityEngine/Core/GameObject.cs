// Stand-in for Unity's GameObject (no Unity on this machine): components, activation with the
// Awake/OnEnable/OnDisable messages, tags and layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();

        internal readonly List<Component> Components = new List<Component>();
        internal bool _dontDestroyOnLoad;
        private bool _activeSelf = true;

        /// <summary>
        /// Any string is accepted here, and CompareTag is a plain string comparison. Unity throws
        /// when you assign a tag that is not defined in the tag manager.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept here. Unity accepts only layers 0 to 31 and logs an error for any other
        /// value.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        /// <summary>A GameObject with the given components; typeof(RectTransform) makes it a UI object.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            Components.Add(rect ? new RectTransform() : new Transform());
            Components[0].Attach(this);
            All.Add(this);
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            }
        }

        public Transform transform
        {
            get { return (Transform)Components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return _activeSelf && !_destroyed && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            OnHierarchyActiveChanged(was);
        }

        /// <summary>Sends Awake/OnEnable or OnDisable down the hierarchy when activeInHierarchy changed.</summary>
        internal void OnHierarchyActiveChanged(bool wasActive)
        {
            bool now = activeInHierarchy;
            if (wasActive == now) return;
            if (now)
            {
                foreach (Component c in Components.ToArray()) c.Activate();
            }
            else
            {
                foreach (Component c in Components.ToArray()) c.Deactivate();
            }
            foreach (Transform child in transform.Children.ToArray())
            {
                if (child.gameObject._activeSelf) child.gameObject.OnHierarchyActiveChanged(wasActive);
            }
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(RectTransform).IsAssignableFrom(type))
            {
                if (!(transform is RectTransform)) ReplaceTransform(new RectTransform());
                return transform;
            }
            // Attributes on the type, such as RequireComponent, are ignored here. Unity adds the
            // required components automatically; this stub does not.
            Component c = (Component)Activator.CreateInstance(type, true);
            InstanceCloner.InitSerializedFields(c);
            Components.Add(c);
            c.Attach(this);
            if (activeInHierarchy) c.Activate();
            return c;
        }

        private void ReplaceTransform(Transform replacement)
        {
            Transform old = transform;
            replacement.TakePlaceOf(old);
            Components[0] = replacement;
            replacement.Attach(this);
            old._destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in Components)
            {
                if (c is T t) return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return Components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            return Components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.Components.OfType<T>());
            foreach (Transform child in go.transform.Children) Collect(child.gameObject, includeInactive, found);
        }
    }
}
