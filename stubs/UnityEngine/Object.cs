// Stand-in for the Unity engine (UnityEngine): the base of every engine object. See README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine.Host;

namespace UnityEngine
{
    /// <summary>
    /// Base of engine objects. A destroyed object compares equal to null, as in the engine.
    /// </summary>
    public class Object
    {
        private static int _nextId;
        private int _id = Interlocked.Increment(ref _nextId);
        internal string _name = string.Empty;
        [NonSerialized] internal bool _destroyed;

        /// <summary>The object's name; a component shares its game object's name.</summary>
        public string name
        {
            get { return this is Component c ? c.gameObject._name : _name; }
            set
            {
                if (this is Component c)
                    c.gameObject._name = value;
                else
                    _name = value ?? string.Empty;
            }
        }

        public int GetInstanceID()
        {
            return _id;
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", name, GetType().FullName);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && _destroyed;
        }

        public override int GetHashCode()
        {
            return _id;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a._destroyed, bNull = (object)b == null || b._destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        /// <summary>Destroys the object at the end of the current frame (see <see cref="Engine.Step"/>).</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
                Engine.DestroyLater(obj);
        }

        /// <summary>Destroys the object now: a game object with its children and components.</summary>
        public static void DestroyImmediate(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject go)
                go.DestroyTree();
            else if (obj is Component c && !(c is Transform))
                c.gameObject.RemoveComponent(c);
            else if (!(obj is Component))
                obj._destroyed = true;
        }

        /// <summary>Marks an object to survive scene loads; there are no scene loads here, so it only records it.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null)
                go.transform.root.gameObject._keepOnLoad = true;
        }

        /// <summary>
        /// Copies an object. A game object (or a component's game object) is copied with its children and
        /// components; the copy's fields that point into the copied tree point into the copy.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            if (original is GameObject go)
                return Clone(go, new Dictionary<Object, Object>());
            if (original is Component c)
            {
                var map = new Dictionary<Object, Object>();
                Clone(c.gameObject, map);
                return map[c];
            }
            Object copy = original.CloneAsset();
            copy._name = original._name + "(Clone)";
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        /// <summary>The active game objects of the scene, or the components on them, of type T.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (go is T t)
                    found.Add(t);
                foreach (Component c in go._components)
                    if (c is T tc)
                        found.Add(tc);
            }
            return found.ToArray();
        }

        /// <summary>Copies an asset (material, mesh, texture...); overridden where a deeper copy is needed.</summary>
        internal virtual Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy._id = Interlocked.Increment(ref _nextId);
            return copy;
        }

        private static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = CopyTree(original, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            copy._name = original._name + "(Clone)";
            copy.transform._localPosition = original.transform.position;
            copy.transform._localRotation = original.transform.rotation;
            copy.EnterScene();
            return copy;
        }

        private static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original._name, false);
            copy._lenient = original._lenient;
            copy._activeSelf = original._activeSelf;
            Transform from = original.transform, to = copy.transform;
            to._localPosition = from._localPosition;
            to._localRotation = from._localRotation;
            to._localScale = from._localScale;
            if (parent != null)
                to.AttachTo(parent);
            map[from] = to;
            foreach (Component c in original._components)
                if (!(c is Transform))
                    map[c] = copy.AttachComponent(c.GetType());
            foreach (Transform child in from._children)
                CopyTree(child.gameObject, to, map);
            map[original] = copy;
            return copy;
        }

        /// <summary>
        /// Copies a component's fields as the engine's serialisation would: values, strings, engine objects
        /// (remapped into the copy), arrays and lists; other references and [NonSerialized] fields keep the
        /// copy's own values.
        /// </summary>
        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b)
                ((Behaviour)to)._enabled = b._enabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    object value = f.GetValue(from);
                    if (value == null || value is string || f.FieldType.IsValueType)
                        f.SetValue(to, value);
                    else if (value is Object o)
                        f.SetValue(to, Remap(o, map));
                    else if (value is Array a)
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e)
                                copy.SetValue(Remap(e, map), i);
                        f.SetValue(to, copy);
                    }
                    else if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object e in list)
                            copy.Add(e is Object eo ? Remap(eo, map) : e);
                        f.SetValue(to, copy);
                    }
                }
            }
        }

        private static Object Remap(Object o, Dictionary<Object, Object> map)
        {
            return map.TryGetValue(o, out Object mapped) ? mapped : o;
        }
    }
}
