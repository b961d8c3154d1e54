using System;
using Planet.Model.Map.Block;

namespace Planet.Model.Map
{
    /// <summary>
    /// The decoded data of one chunk: blocks at index (x &lt;&lt; 12) | (y &lt;&lt; 4) | z, its height map
    /// and biomes. Pooled: Dispose hands it back for the next chunk.
    /// </summary>
    public class ChunkContent : IChunkContent
    {
        public event Action<IChunkContent> Disposing;

        public ChunkContent()
        {
            Blocks = new BlockData[Chunk.Width * Chunk.Height * Chunk.Length];
            HeightMap = NewColumns<short>();
            Biomes = NewColumns<byte>();
        }

        public BlockData[] Blocks { get; set; }
        public short[][] HeightMap { get; set; }
        public byte[][] Biomes { get; set; }
        public long TTL { get; set; }
        public long RenterId { get; set; }

        /// <summary>
        /// Clears the height map first (the decoder writes only columns that hold an opaque
        /// block), then raises Disposing.
        /// </summary>
        public void Dispose()
        {
            for (var x = 0; x < HeightMap.Length; x++)
                Array.Clear(HeightMap[x], 0, HeightMap[x].Length);
            if (Disposing != null)
                Disposing(this);
        }

        /// <summary>
        /// A 16×16 array indexed [x][z].
        /// </summary>
        internal static T[][] NewColumns<T>()
        {
            var result = new T[Chunk.Width][];
            for (var x = 0; x < result.Length; x++)
                result[x] = new T[Chunk.Length];
            return result;
        }
    }
}
