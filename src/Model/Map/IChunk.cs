/*
 * Describes one world column at a 2D chunk position, split into an array of chunklets. It exposes
 * per-column height map and biome arrays and reads or writes BlockData by coordinates or Vector3i.
 * It also carries a TTL and a renter id, and Update takes a renter id together with the spawn
 * flag. Initialize binds the chunk to its content and to a chunklets controller, and the Disposed
 * event accompanies Dispose.
 */
using System;
using Planet.Controller.Map;
using Planet.Model.Map.Block;
using Planet.Tools.Map;

namespace Planet.Model.Map
{
    public interface IChunk
    {
        event Action<IChunk> Disposed;

        bool IsSpawnChunk { get; set; }
        short[][] HeightMap { get; }
        byte[][] Biomes { get; }
        IChunklet[] Chunklets { get; }
        Vector2i Position { get; }
        bool IsDisposed { get; }
        bool IsStub { get; }
        long TTL { get; }
        long RenterId { get; }
        bool IsReady { get; set; }

        void Dispose();
        void SetBlockData(BlockData blockData, Vector3i pos);
        void SetBlockData(BlockData blockData, int x, int y, int z);
        void SetBlockLite(BlockData blockData, int x, int y, int z);
        BlockData GetBlockData(Vector3i pos);
        BlockData GetBlockData(int x, int y, int z);
        void Update(long renterId, bool isSpawn);

        void Initialize(Vector2i pos, IChunkContent content, IChunkletsController chunkletsController);
        void ResetHasBlockOnHeightMapFlagOnChunklets();
    }
}
