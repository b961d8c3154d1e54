namespace Planet.Tools.Map
{
    /// <summary>
    /// Cube of integer positions (chunklets), Min and Max both included.
    /// </summary>
    public struct Bounds3i
    {
        public Vector3i Min;
        public Vector3i Max;

        /// <summary>
        /// The cube of side 2 * radius + 1 around center.
        /// </summary>
        public Bounds3i(Vector3i center, int radius)
        {
            Min = new Vector3i(center.X - radius, center.Y - radius, center.Z - radius);
            Max = new Vector3i(center.X + radius, center.Y + radius, center.Z + radius);
        }

        public bool Contains(Vector3i p)
        {
            return p.X >= Min.X && p.X <= Max.X && p.Y >= Min.Y && p.Y <= Max.Y && p.Z >= Min.Z && p.Z <= Max.Z;
        }
    }
}
