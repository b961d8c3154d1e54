// Stand-in for the Unity engine (UnityEngine): Random. See README.md.
namespace UnityEngine
{
    /// <summary>The engine's shared random generator; a host may fix <see cref="seed"/> for a repeatable run.</summary>
    public static class Random
    {
        private static readonly object Lock = new object();
        private static System.Random _random = new System.Random();
        private static int _seed;

        /// <summary>Setting the seed restarts the sequence.</summary>
        public static int seed
        {
            get { return _seed; }
            set
            {
                lock (Lock)
                {
                    _seed = value;
                    _random = new System.Random(value);
                }
            }
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value
        {
            get
            {
                lock (Lock)
                {
                    return (float)(_random.Next(0x1000001) / (double)0x1000000);
                }
            }
        }

        /// <summary>An int in [min, max): max is excluded (min is returned when max &lt;= min).</summary>
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            lock (Lock)
            {
                return _random.Next(min, max);
            }
        }
    }
}
