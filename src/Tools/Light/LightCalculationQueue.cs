namespace Planet.Tools.Light
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// FIFO of (x, y, z, light) entries for one light-spreading pass, remembering every position
    /// added since Init. Each queue keeps its own entries: the light service hands both of its
    /// queues the same buffer, which therefore serves only as the starting capacity.
    /// </summary>
    public class LightCalculationQueue
    {
        private readonly HashSet<long> _added = new HashSet<long>();
        private int[] _entries;
        private int _count;
        private int _current;

        public LightCalculationQueue(int[] buffer)
        {
            _entries = new int[buffer.Length * 4];
        }

        /// <summary>
        /// Empties the queue before a pass around (x, y, z).
        /// </summary>
        public void Init(int x, int y, int z)
        {
            _added.Clear();
            _count = 0;
            _current = -1;
        }

        public void Add(int x, int y, int z, int light)
        {
            if ((_count + 1) * 4 > _entries.Length)
            {
                Array.Resize(ref _entries, _entries.Length * 2);
            }
            var i = _count++ * 4;
            _entries[i] = x;
            _entries[i + 1] = y;
            _entries[i + 2] = z;
            _entries[i + 3] = light;
            _added.Add(Key(x, y, z));
        }

        /// <summary>
        /// Moves to the next entry; false once every entry has been read.
        /// </summary>
        public bool Next()
        {
            if (_current + 1 >= _count)
            {
                return false;
            }
            _current++;
            return true;
        }

        public int GetX()
        {
            return _entries[_current * 4];
        }

        public int GetY()
        {
            return _entries[_current * 4 + 1];
        }

        public int GetZ()
        {
            return _entries[_current * 4 + 2];
        }

        public int GetLight()
        {
            return _entries[_current * 4 + 3];
        }

        /// <summary>
        /// Whether the position was added since Init, read or not.
        /// </summary>
        public bool Contains(int x, int y, int z)
        {
            return _added.Contains(Key(x, y, z));
        }

        private static long Key(int x, int y, int z)
        {
            return ((long)(x & 0x1FFFFF) << 42) | ((long)(y & 0x1FFFFF) << 21) | (uint)(z & 0x1FFFFF);
        }
    }
}
