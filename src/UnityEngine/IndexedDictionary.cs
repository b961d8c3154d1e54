namespace UnityEngine
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// A dictionary kept as two parallel lists in insertion order, reachable by index. Keys and
    /// Values are the lists themselves: callers may change or sort them (keeping them aligned is
    /// then theirs to do), so every lookup searches Keys afresh.
    /// </summary>
    public class IndexedDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        public IndexedDictionary()
        {
            Keys = new List<TKey>();
            Values = new List<TValue>();
        }

        public List<TKey> Keys { get; private set; }

        public List<TValue> Values { get; private set; }

        public int Count
        {
            get { return Keys.Count; }
        }

        /// <summary>
        /// Reading a missing key throws KeyNotFoundException; writing one adds it.
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                var index = IndexOfKey(key);
                if (index < 0)
                {
                    throw new KeyNotFoundException(key.ToString());
                }
                return Values[index];
            }
            set
            {
                var index = IndexOfKey(key);
                if (index < 0)
                {
                    Add(key, value);
                }
                else
                {
                    Values[index] = value;
                }
            }
        }

        public void Add(TKey key, TValue value)
        {
            Keys.Add(key);
            Values.Add(value);
        }

        public bool ContainsKey(TKey key)
        {
            return IndexOfKey(key) >= 0;
        }

        /// <summary>
        /// The key's position in Keys, or -1.
        /// </summary>
        public int IndexOfKey(TKey key)
        {
            return Keys.IndexOf(key);
        }

        public void Clear()
        {
            Keys.Clear();
            Values.Clear();
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            for (var i = 0; i < Keys.Count; i++)
            {
                yield return new KeyValuePair<TKey, TValue>(Keys[i], Values[i]);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
