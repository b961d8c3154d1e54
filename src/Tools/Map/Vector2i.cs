/*
 * Vector2i is an immutable pair of ints used as a value key. Its arithmetic builds new values, and
 * Equals, == and GetHashCode all compare X and Z alone, so equal positions hash alike in
 * dictionaries and sets.
 */
namespace Planet.Tools.Map
{
    using System;

    /// <summary>
    /// Integer position on the ground plane (X, Z): a chunk coordinate.
    /// </summary>
    public struct Vector2i : IEquatable<Vector2i>
    {
        public static readonly Vector2i Zero = new Vector2i(0, 0);

        /// <summary>
        /// The four side neighbours: +X, -X, +Z, -Z.
        /// </summary>
        public static readonly Vector2i[] Directions =
        {
            new Vector2i(1, 0), new Vector2i(-1, 0), new Vector2i(0, 1), new Vector2i(0, -1)
        };

        public readonly int X;
        public readonly int Z;

        public Vector2i(int x, int z)
        {
            X = x;
            Z = z;
        }

        /// <summary>
        /// Stays in ints and takes no square root, so it fits distance comparisons; (0, 0) and (3,
        /// 4) give 25.
        /// </summary>
        public static int DistanceSquared(Vector2i a, Vector2i b)
        {
            int dx = a.X - b.X, dz = a.Z - b.Z;
            return dx * dx + dz * dz;
        }

        public static Vector2i operator +(Vector2i a, Vector2i b)
        {
            return new Vector2i(a.X + b.X, a.Z + b.Z);
        }

        public static Vector2i operator -(Vector2i a, Vector2i b)
        {
            return new Vector2i(a.X - b.X, a.Z - b.Z);
        }

        public static bool operator ==(Vector2i a, Vector2i b)
        {
            return a.X == b.X && a.Z == b.Z;
        }

        public static bool operator !=(Vector2i a, Vector2i b)
        {
            return !(a == b);
        }

        public bool Equals(Vector2i other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            // A null or a boxed value of another type gives false.
            return obj is Vector2i && Equals((Vector2i)obj);
        }

        public override int GetHashCode()
        {
            // Each component is multiplied by its own large constant and the two are XORed;
            // overflow wraps in the default unchecked context. (1, 0) hashes to 73856093.
            return (X * 73856093) ^ (Z * 83492791);
        }

        public override string ToString()
        {
            // (3, -2) prints as "(3, -2)".
            return ToString("({0}, {1})");
        }

        /// <summary>
        /// Formats with X as {0} and Z as {1}, e.g. ToString("{0}-{1}") gives "3--2".
        /// </summary>
        public string ToString(string format)
        {
            return string.Format(format, X, Z);
        }
    }
}
