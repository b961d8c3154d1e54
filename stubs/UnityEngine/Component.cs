// Stand-in for the Unity engine (UnityEngine): Component and Behaviour. See README.md.
using System;

namespace UnityEngine
{
    /// <summary>A part of a <see cref="GameObject"/>; the lookups forward to its object.</summary>
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        /// <summary>The object's collider (the engine's old shortcut property).</summary>
        public Collider collider
        {
            get { return _gameObject.GetComponent<Collider>(); }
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

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value = null)
        {
            _gameObject.SendMessage(methodName, value);
        }
    }

    /// <summary>A component that can be switched on and off.</summary>
    public class Behaviour : Component
    {
        internal bool _enabled = true;

        /// <summary>Switching a behaviour sends it OnEnable/OnDisable when its object is active.</summary>
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                if (this is MonoBehaviour mb)
                    mb.Sync(_gameObject.activeInHierarchy);
            }
        }
    }
}
