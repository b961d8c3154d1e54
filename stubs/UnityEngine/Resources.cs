// Stand-in for the Unity engine (UnityEngine): Resources, with blank placeholders for the absent assets. See README.md.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Host;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets by path. There are no engine assets here: a prefab path gives an empty, lenient template
    /// object named after the path's last part (outside the scene; callers instantiate it), and a texture,
    /// clip, material or font path a blank one. A text asset is read from a file under
    /// <see cref="Engine.ResourcesFolder"/> (the path plus any extension) and is null when there is none.
    /// The same path and kind give the same asset again.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            bool prefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string key = (prefab ? "GameObject" : type.FullName) + ":" + path;
            if (!_loaded.TryGetValue(key, out Object asset) || asset == null)
            {
                asset = Make(path, prefab ? typeof(GameObject) : type);
                if (asset == null)
                    return null;
                _loaded[key] = asset;
            }
            return asset is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : asset;
        }

        /// <summary>Nothing to unload: the placeholders are kept for the next load.</summary>
        public static void UnloadUnusedAssets()
        {
        }

        internal static void Clear()
        {
            _loaded.Clear();
        }

        private static Object Make(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Object asset;
            if (type == typeof(GameObject))
                asset = new GameObject(name, false) { _lenient = true };
            else if (type == typeof(TextAsset))
            {
                string dir = Path.Combine(Engine.ResourcesFolder, Path.GetDirectoryName(path) ?? string.Empty);
                string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*") : new string[0];
                if (files.Length == 0)
                    return null;
                asset = new TextAsset(File.ReadAllBytes(files[0]));
            }
            else if (type == typeof(Texture2D) || type == typeof(Texture))
                asset = new Texture2D(Texture2D.BlankSize, Texture2D.BlankSize);
            else if (type == typeof(AudioClip))
                asset = new AudioClip(AudioClip.BlankLength);
            else
                asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }
}
