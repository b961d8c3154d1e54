// Stand-in for the Unity engine (UnityEngine): PlayerPrefs. See README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Saved settings: int, float and string values by key, kept in the file PlayerPrefs.txt under
    /// <see cref="Application.persistentDataPath"/> (one "type key value" line each, escaped), written by <see cref="Save"/> and when the application quits, as the engine does.
    /// A value read as another type than it was saved as gives the default, as in the engine.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly object Lock = new object();
        private static Dictionary<string, object> _values;
        private static string _file;

        // The values of the current persistentDataPath, loaded on first use (and again when the path changes).
        private static Dictionary<string, object> Values
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (_values == null || file != _file)
                {
                    _file = file;
                    _values = new Dictionary<string, object>();
                    if (File.Exists(file))
                    {
                        foreach (var line in File.ReadAllLines(file, Encoding.UTF8))
                        {
                            var parts = line.Split(' ');
                            if (parts.Length != 3)
                            {
                                continue;
                            }
                            var key = Uri.UnescapeDataString(parts[1]);
                            var text = Uri.UnescapeDataString(parts[2]);
                            _values[key] = parts[0] == "i" ? int.Parse(text, CultureInfo.InvariantCulture)
                                : parts[0] == "f" ? float.Parse(text, CultureInfo.InvariantCulture)
                                : (object)text;
                        }
                    }
                }
                return _values;
            }
        }

        private static T Get<T>(string key, T defaultValue)
        {
            lock (Lock)
            {
                object value;
                return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
            }
        }

        private static void Set(string key, object value)
        {
            lock (Lock)
            {
                Values[key] = value;
            }
        }

        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static bool HasKey(string key)
        {
            lock (Lock)
            {
                return Values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (Lock)
            {
                Values.Remove(key);
            }
        }

        public static void DeleteAll()
        {
            lock (Lock)
            {
                Values.Clear();
            }
        }

        /// <summary>Writes all values to the file.</summary>
        public static void Save()
        {
            lock (Lock)
            {
                var lines = new List<string>();
                foreach (var pair in Values)
                {
                    var type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                    var text = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                    lines.Add(type + " " + Uri.EscapeDataString(pair.Key) + " " + Uri.EscapeDataString(text));
                }
                File.WriteAllLines(_file, lines, Encoding.UTF8);
            }
        }
    }
}
