namespace Planet.Tools.Map
{
    using System.Collections.Generic;

    /// <summary>
    /// Rectangle of chunk positions, Min and Max both included.
    /// </summary>
    public struct Bounds2i
    {
        public Vector2i Min;
        public Vector2i Max;

        public Bounds2i(Vector2i min, Vector2i max)
        {
            Min = min;
            Max = max;
        }

        /// <summary>
        /// The square of side 2 * radius + 1 around center.
        /// </summary>
        public Bounds2i(Vector2i center, int radius)
        {
            Min = new Vector2i(center.X - radius, center.Z - radius);
            Max = new Vector2i(center.X + radius, center.Z + radius);
        }

        public bool Contains(Vector2i p)
        {
            return p.X >= Min.X && p.X <= Max.X && p.Z >= Min.Z && p.Z <= Max.Z;
        }

        /// <summary>
        /// Clears result and fills it with every position of this rectangle that is not in other.
        /// </summary>
        public void Substract(Bounds2i other, ref List<Vector2i> result)
        {
            result.Clear();
            for (int x = Min.X; x <= Max.X; x++)
            {
                for (int z = Min.Z; z <= Max.Z; z++)
                {
                    var p = new Vector2i(x, z);
                    if (!other.Contains(p))
                    {
                        result.Add(p);
                    }
                }
            }
        }
    }
}
