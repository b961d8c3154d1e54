namespace Planet.Tools.Map
{
    /// <summary>
    /// A movable window of cells addressed by world (x, z), such as the loaded chunks around the
    /// player. Cells outside Bounds read as default and ignore writes.
    /// </summary>
    public class Grid<T>
    {
        private readonly int _capacity;

        /// <summary>
        /// capacity is the smallest side the backing array gets; a larger window enlarges it.
        /// </summary>
        public Grid(Vector2i min, Vector2i max, int capacity)
        {
            _capacity = capacity;
            Bounds = new Bounds2i(min, max);
            GridArray = Allocate(Bounds);
        }

        /// <summary>
        /// The backing array: cell (x, z) is at [x - Bounds.Min.X, z - Bounds.Min.Z]; it may be
        /// larger than Bounds, and empty cells hold default.
        /// </summary>
        public T[,] GridArray { get; private set; }

        public Bounds2i Bounds { get; private set; }

        public bool IsCorrectIndex(int x, int z)
        {
            return Bounds.Contains(new Vector2i(x, z));
        }

        public T Get(int x, int z)
        {
            return IsCorrectIndex(x, z) ? GridArray[x - Bounds.Min.X, z - Bounds.Min.Z] : default(T);
        }

        public T Get(Vector2i p)
        {
            return Get(p.X, p.Z);
        }

        public void Set(T value, int x, int z)
        {
            if (IsCorrectIndex(x, z))
            {
                GridArray[x - Bounds.Min.X, z - Bounds.Min.Z] = value;
            }
        }

        /// <summary>
        /// Moves the window to newBounds, keeping the cells that lie in both.
        /// </summary>
        public void Resize(Bounds2i newBounds)
        {
            var old = GridArray;
            var oldBounds = Bounds;
            Bounds = newBounds;
            GridArray = Allocate(newBounds);
            for (int x = newBounds.Min.X; x <= newBounds.Max.X; x++)
            {
                for (int z = newBounds.Min.Z; z <= newBounds.Max.Z; z++)
                {
                    if (oldBounds.Contains(new Vector2i(x, z)))
                    {
                        GridArray[x - newBounds.Min.X, z - newBounds.Min.Z] = old[x - oldBounds.Min.X, z - oldBounds.Min.Z];
                    }
                }
            }
        }

        private T[,] Allocate(Bounds2i bounds)
        {
            return new T[System.Math.Max(_capacity, bounds.Max.X - bounds.Min.X + 1),
                System.Math.Max(_capacity, bounds.Max.Z - bounds.Min.Z + 1)];
        }
    }
}
