/*
 * Holds a chunk's raw data: a flat BlockData array, height map, biomes, TTL and renter id, plus a
 * Disposing event.
 */
using System;
using Planet.Model.Map.Block;

namespace Planet.Model.Map
{
    public interface IChunkContent
    {
        event Action<IChunkContent> Disposing;

        BlockData[] Blocks { get; set; }
        short[][] HeightMap { get; set; }
        byte[][] Biomes { get; set; }
        long TTL { get; set; }
        long RenterId { get; set; }

        void Dispose();
    }
}
