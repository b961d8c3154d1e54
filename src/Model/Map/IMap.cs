/*
 * Central access to the world: a grid of chunks bounded by MinChunk and MaxChunk, with lookups
 * from block coordinates to blocks, block data, materials, opacity, glow and light. It answers
 * collision and liquid queries against an entity's AABB. It also stores chunks and sets up or
 * resizes the grid bounds, and it reports old chunks for a given range.
 */
using System.Collections.Generic;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.Enums;

namespace Planet.Model.Map
{
    public interface IMap
    {
        Grid<IChunk> Chunks { get; }
        Vector2i MaxChunk { get; }
        Vector2i MinChunk { get; }
        Block.Block GetBlock(int x, int y, int z);
        Block.Block GetBlock(int id);
        BlockData GetBlockData(int x, int y, int z);
        BlockData GetBlockData(Vector3i pos);
        /// <summary>
        /// Returns the block bounding boxes that intersect the given entity box, for movement
        /// collision.
        /// </summary>
        List<AABB> GetCollidingBoundingBoxes(AABB entityAABB);
        BlockMaterial GetBlockMaterial(int x, int y, int z);
        bool IsAnyLiquid(AABB entityAABB);
        bool IsMaterialInAABB(AABB entityAABB, BlockMaterial blockMaterial);
        /// <summary>
        /// Light is kept separately per LightType: GetSavedLight reads the stored value and
        /// SetLightValue writes it.
        /// </summary>
        int GetSavedLight(LightType lightType, int x, int y, int z);
        void SetLightValue(LightType lightType, int x, int y, int z, int lightValue);
        int GetBlockLightOpacity(int x, int y, int z);
        int GetBlockGlowValue(int x, int y, int z);
        IChunk SetBlock(BlockData blockData, int x, int y, int z);
        void SetBlockLite(BlockData block, Vector3i pos);
        IChunk GetChunk(Vector2i position);
        IChunklet GetChunkletData(Vector3i pos);
        bool IsCorrectChunkPosition(Vector2i position);
        bool IsCorrectChunkletPosition(Vector3i position);
        bool IsChunkPresent(Vector2i position);
        void SetChunk(IChunk chunk);
        void Resize(Bounds2i newBounds);
        void Init(Vector2i minChunkPos, Vector2i maxChunkPos);
        bool IsVisibleChunklet(IChunklet chunklet);
        List<Vector2i> GetOldChunks(Vector2i min, Vector2i max);
    }
}
