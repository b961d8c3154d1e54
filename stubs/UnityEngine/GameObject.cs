// Stand-in for the Unity engine (UnityEngine): GameObject, a node of the scene graph. See README.md.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Host;

namespace UnityEngine
{
    /// <summary>
    /// A scene object: a name, a <see cref="Transform"/>, components and an active flag. A placeholder from
    /// <see cref="Resources"/> (and its copies) is lenient: a component or child it lacks is made blank on request.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _inScene;
        internal bool _lenient;
        internal bool _keepOnLoad;
        private readonly Transform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        /// <summary>Makes an object; one outside the scene (an asset template) gets no messages and is not found.</summary>
        internal GameObject(string name, bool inScene)
        {
            _name = name ?? string.Empty;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            _inScene = inScene;
            if (inScene)
                Engine.Register(this);
        }

        public Transform transform
        {
            get { return _transform; }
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
                return _inScene && !_destroyed && _activeSelf &&
                       (_transform._parent == null || _transform._parent._gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
                return;
            _activeSelf = value;
            Sync();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component; a behaviour on an active object gets Awake and OnEnable at once.</summary>
        public Component AddComponent(Type type)
        {
            Component c = AttachComponent(type);
            if (c is MonoBehaviour mb)
                mb.Sync(activeInHierarchy);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
                if (type.IsInstanceOfType(c))
                    return c;
            return _lenient ? AddBlank(type) : null;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in _components)
                if (c is T t)
                    found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>(false);
            return found.Length > 0 ? found[0] : default(T);
        }

        /// <summary>Components of type T on this object and its descendants (the active ones unless asked).</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            if (found.Count == 0 && _lenient && AddBlank(typeof(T)) is T blank)
                found.Add(blank);
            return found.ToArray();
        }

        /// <summary>Calls the named method on every behaviour of this object that declares it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in _components.ToArray())
                if (c is MonoBehaviour mb && !mb._destroyed)
                    Messages.Send(mb, methodName, value);
        }

        /// <summary>Finds an active object by name, or by path ("a/b", "/root/b").</summary>
        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/'), last = path.Substring(path.LastIndexOf('/') + 1);
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go._name != last || !go.activeInHierarchy)
                    continue;
                string full = go._transform.Path();
                if (full == path || !name.StartsWith("/") && full.EndsWith("/" + path))
                    return go;
            }
            return null;
        }

        internal Component AttachComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            return c;
        }

        private Component AddBlank(Type type)
        {
            if (type == typeof(Renderer))
                type = typeof(MeshRenderer);
            else if (type == typeof(Collider))
                type = typeof(BoxCollider);
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                return null;
            // A game script's references set in the prefab's inspector: each unset public component field
            // gets the component on the blank child named after the field, before the script's Awake.
            Component c = AttachComponent(type);
            if (type.Assembly != typeof(GameObject).Assembly)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                    if (typeof(Component).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null)
                        f.SetValue(c, _transform.Find(f.Name).gameObject.GetComponent(f.FieldType));
            if (c is MonoBehaviour mb)
                mb.Sync(activeInHierarchy);
            return c;
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !_activeSelf)
                return;
            foreach (Component c in _components)
                if (c is T t)
                    found.Add(t);
            foreach (Transform child in _transform._children)
                child._gameObject.Collect(found, includeInactive);
        }

        /// <summary>Brings the behaviours of this object and its children up to date with the active state.</summary>
        internal void Sync()
        {
            bool active = activeInHierarchy;
            foreach (Component c in _components.ToArray())
                if (c is MonoBehaviour mb)
                    mb.Sync(active);
            foreach (Transform child in _transform._children.ToArray())
                child._gameObject.Sync();
        }

        /// <summary>Puts a copied tree into the scene and sends its messages.</summary>
        internal void EnterScene()
        {
            MarkInScene();
            Sync();
        }

        private void MarkInScene()
        {
            _inScene = true;
            Engine.Register(this);
            foreach (Transform child in _transform._children)
                child._gameObject.MarkInScene();
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb)
                mb.Dispose();
            _components.Remove(c);
            c._destroyed = true;
        }

        /// <summary>Destroys the children, then the components, then this object.</summary>
        internal void DestroyTree()
        {
            if (_destroyed)
                return;
            foreach (Transform child in _transform._children.ToArray())
                child._gameObject.DestroyTree();
            foreach (Component c in _components.ToArray())
                if (c is MonoBehaviour mb)
                    mb.Dispose();
            foreach (Component c in _components)
                c._destroyed = true;
            _transform.AttachTo(null);
            _destroyed = true;
            Engine.Unregister(this);
        }
    }
}
