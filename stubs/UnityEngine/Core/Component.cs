// Stand-in for Unity's Component and Behaviour (no Unity on this machine): the link to the
// GameObject, component lookups, enabled, and the lifecycle state the frame loop drives.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject _gameObject;
        internal bool _awoken;
        internal bool _enabledSent;
        internal bool _started;

        internal void Attach(GameObject go)
        {
            _gameObject = go;
        }

        public GameObject gameObject
        {
            // Returns the stored GameObject even after the component is destroyed. Unity instead
            // throws a MissingReferenceException when a destroyed component is used this way.
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public override string name
        {
            get { return _gameObject != null ? _gameObject.name : base.name; }
            set { _gameObject.name = value; }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public bool CompareTag(string value)
        {
            return _gameObject.CompareTag(value);
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return _gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        /// <summary>Whether the loop sends this component its per-frame messages.</summary>
        internal virtual bool Running
        {
            get { return !_destroyed && _gameObject.activeInHierarchy; }
        }

        /// <summary>Its GameObject became active: Awake once, then OnEnable when enabled.</summary>
        internal void Activate()
        {
            if (!_awoken)
            {
                _awoken = true;
                EngineLoop.Send(this, "Awake");
                if (_destroyed || !_gameObject.activeInHierarchy) return;
            }
            if (Running && !_enabledSent)
            {
                _enabledSent = true;
                EngineLoop.Send(this, "OnEnable");
            }
        }

        internal void Deactivate()
        {
            if (!_enabledSent) return;
            _enabledSent = false;
            EngineLoop.Send(this, "OnDisable");
            if (this is MonoBehaviour mb) mb.StopAllCoroutines();
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (!gameObject.activeInHierarchy) return;
                if (value) Activate();
                else if (_enabledSent)
                {
                    _enabledSent = false;
                    EngineLoop.Send(this, "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return Running; }
        }

        internal override bool Running
        {
            get { return _enabled && base.Running; }
        }
    }
}
