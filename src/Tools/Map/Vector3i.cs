namespace Planet.Tools.Map
{
    using System;

    using Planet.Enums;

    using UnityEngine;

    /// <summary>
    /// Integer position of a block, chunklet or chunk in map space (Y up, +Z north).
    /// </summary>
    public struct Vector3i : IEquatable<Vector3i>
    {
        public static readonly Vector3i Zero = new Vector3i(0, 0, 0);
        public static readonly Vector3i Up = new Vector3i(0, 1, 0);
        public static readonly Vector3i Down = new Vector3i(0, -1, 0);
        public static readonly Vector3i Left = new Vector3i(-1, 0, 0);
        public static readonly Vector3i Right = new Vector3i(1, 0, 0);
        public static readonly Vector3i Forward = new Vector3i(0, 0, 1);
        public static readonly Vector3i Back = new Vector3i(0, 0, -1);

        /// <summary>
        /// The six face normals, indexed by (int)CubeFace: Front, Back, Right, Left, Top, Bottom.
        /// </summary>
        public static readonly Vector3i[] Directions = { Forward, Back, Right, Left, Up, Down };

        public readonly int X;
        public readonly int Y;
        public readonly int Z;

        public Vector3i(int x, int y, int z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// The block that contains the point: each component is floored, so -0.5 gives -1.
        /// </summary>
        public static Vector3i Unity2MapPosition(Vector3 p)
        {
            return new Vector3i(MathU.FastFloor(p.x), MathU.FastFloor(p.y), MathU.FastFloor(p.z));
        }

        /// <summary>
        /// The block's minimum corner in world space.
        /// </summary>
        public static Vector3 Map2UnityPosition(Vector3i p)
        {
            return new Vector3(p.X, p.Y, p.Z);
        }

        public static int ManhattanDistance(Vector3i a, Vector3i b)
        {
            return Math.Abs(a.X - b.X) + Math.Abs(a.Y - b.Y) + Math.Abs(a.Z - b.Z);
        }

        public static int DistanceSquared(Vector3i a, Vector3i b)
        {
            int dx = a.X - b.X, dy = a.Y - b.Y, dz = a.Z - b.Z;
            return dx * dx + dy * dy + dz * dz;
        }

        public static Vector3i operator +(Vector3i a, Vector3i b)
        {
            return new Vector3i(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3i operator -(Vector3i a, Vector3i b)
        {
            return new Vector3i(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static bool operator ==(Vector3i a, Vector3i b)
        {
            return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        }

        public static bool operator !=(Vector3i a, Vector3i b)
        {
            return !(a == b);
        }

        public static implicit operator Vector3(Vector3i v)
        {
            return new Vector3(v.X, v.Y, v.Z);
        }

        /// <summary>
        /// Floors, like Unity2MapPosition.
        /// </summary>
        public static explicit operator Vector3i(Vector3 v)
        {
            return Unity2MapPosition(v);
        }

        /// <summary>
        /// Drops Y: a chunklet position gives the position of its chunk.
        /// </summary>
        public static explicit operator Vector2i(Vector3i v)
        {
            return new Vector2i(v.X, v.Z);
        }

        /// <summary>
        /// The unit step toward a side: North +Z, South -Z, East +X, West -X, Top +Y, Bottom -Y,
        /// None zero. Serves both the cast and Vector3i + CardinalDirections.
        /// </summary>
        public static implicit operator Vector3i(CardinalDirections d)
        {
            switch (d)
            {
                case CardinalDirections.North: return Forward;
                case CardinalDirections.South: return Back;
                case CardinalDirections.East: return Right;
                case CardinalDirections.West: return Left;
                case CardinalDirections.Top: return Up;
                case CardinalDirections.Bottom: return Down;
                default: return Zero;
            }
        }

        public bool Equals(Vector3i other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Vector3i && Equals((Vector3i)obj);
        }

        public override int GetHashCode()
        {
            return (X * 73856093) ^ (Y * 19349663) ^ (Z * 83492791);
        }

        public override string ToString()
        {
            return string.Format("({0}, {1}, {2})", X, Y, Z);
        }
    }
}
