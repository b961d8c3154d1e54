/*
 * Keeps a resizable grid of chunks and translates world block coordinates into chunk and local
 * coordinates to read and write block data, light values and block types. Positions outside the
 * grid, and chunks that are absent or not ready, resolve to a shared stub chunk, so most reads
 * never return null; chunklet lookups likewise fall back to a shared stub chunklet. Init must run
 * before any member that touches Chunks. The box queries scan the blocks overlapping an entity box
 * for a material, for liquid, or for collision boxes. The collision query and the old-chunk query
 * return lists that are reused across calls.
 */
using UnityEngine;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using Planet.Tools;
using Planet.Tools.Map;

namespace Planet.Model.Map
{
    public class Map : IMap
    {
        public Vector2i MinChunk
        {
            get { return Chunks.Bounds.Min; }
        }

        public Vector2i MaxChunk
        {
            get { return Chunks.Bounds.Max; }
        }

        public Grid<IChunk> Chunks { get; private set; }
        /// <summary>
        /// Number of chunklets per chunk column; valid chunklet Y runs from 0 to 15.
        /// </summary>
        public const int MaxChunkletY = 16;

        /// <summary>
        /// These are static and replaced by each constructor, so every Map shares the stubs of the
        /// most recent one; the stub's position changes on each fallback, so a returned stub holds
        /// its position only until the next lookup.
        /// </summary>
        private static StubChunk _stubChunk;
        private static StubChunklet _stubChunklet;

        private readonly IBlockSet _blockSet;
        private readonly List<AABB> _collidingBoundingBoxes = new List<AABB>();
        private List<Vector2i> _tempBoundsList = new List<Vector2i>();

        public Map(IBlockSet blockSet)
        {
            _blockSet = blockSet;
            _stubChunk = new StubChunk();
            _stubChunklet = new StubChunklet();
        }

        public void Init(Vector2i minChunkPos, Vector2i maxChunkPo)
        {
            // Creates a new grid, discarding any chunks held before.
            Chunks = new Grid<IChunk>(minChunkPos, maxChunkPo, 13);
        }

        public bool IsVisibleChunklet(IChunklet chunklet)
        {
            // Empty chunklets and chunklets closed in on every side are treated as invisible.
            return !chunklet.IsEmpty && !IsSurroundedBySolidsChunklet(chunklet);
        }

        public Block.Block GetBlock(int id)
        {
            return _blockSet[id];
        }
        public BlockData GetBlockData(int x, int y, int z)
        {
            // Reads from the stub chunk when the column lies outside the grid or is not ready.
            return GetChunk(Chunk.ToChunkPosition(x, z)).GetBlockData(Chunk.ToLocalPosition(x, y, z));
        }

        public Block.Block GetBlock(int x, int y, int z)
        {
            return _blockSet[(int) GetBlockData(x, y, z).Id];
        }

        public int GetSavedLight(LightType lightType, int x, int y, int z)
        {
            BlockData blockData = GetBlockData(x, y, z);
            switch (lightType)
            {
                case LightType.Block:
                    return blockData.BlockLight;

                case LightType.Sky:
                    return blockData.SkyLight;

                // Any light type not listed above reads sky light.
                default:
                    return blockData.SkyLight;
            }
        }

        public void SetLightValue(LightType lightType, int x, int y, int z, int lightValue)
        {
            BlockData blockData = GetBlockData(x, y, z);

            // Any type other than sky or block leaves the data unchanged, but it is still written
            // back below.
            switch (lightType)
            {
                case LightType.Sky:
                    blockData.SkyLight = (byte) lightValue;
                    break;

                case LightType.Block:
                    blockData.BlockLight = (byte) lightValue;
                    break;
            }

            // Writes the changed data back through GetChunk, the same path GetBlockData reads
            // from, so an unready chunk's write lands on the stub.
            SetBlockLite(blockData, new Vector3i(x, y, z));
        }

        public int GetBlockLightOpacity(int x, int y, int z)
        {
            Block.Block block = GetBlock(x, y, z);
            return block != null ? block.LightOpacity : 0;
        }

        public int GetBlockGlowValue(int x, int y, int z)
        {
            BlockData blockData = GetBlockData(x, y, z);

            // Glow comes from the static Luminous table keyed by block id; ids missing from the
            // table give 0.
            return BlockSet.Luminous.ContainsKey(blockData.Id) ? BlockSet.Luminous[blockData.Id] : 0;
        }

        public IChunk SetBlock(BlockData blockData, int x, int y, int z)
        {
            // Unlike GetChunk, this uses the grid entry even when the chunk is not ready; only an
            // empty grid cell yields null, which is logged and returned to the caller.
            IChunk chunk = GetChunkInstance(Chunk.ToChunkPosition(x, z));
            if (chunk == null)
            {
                Logger.LogError("SetBlock: chunk " + Chunk.ToChunkPosition(x, z) + " is null");
            }
            else
            {
                chunk.SetBlockData(blockData, Chunk.ToLocalPosition(x, y, z));
            }
            return chunk;
        }

        public void SetBlockLite(BlockData block, Vector3i pos)
        {
            Vector2i chunkPos = Chunk.ToChunkPosition(pos);
            IChunk chunk = GetChunk(chunkPos);
            Vector3i localPos = Chunk.ToLocalPosition(pos);

            chunk.SetBlockLite(block, localPos.X, localPos.Y, localPos.Z);
        }

        public IChunk GetChunk(Vector2i position)
        {
            // Out-of-range positions, like missing or unready chunks below, yield the stub, moved
            // to the requested position.
            if (!Chunks.IsCorrectIndex(position.X, position.Z))
            {
                _stubChunk.SetPosition(position);
                return _stubChunk;
            }

            IChunk chunk = Chunks.Get(position.X, position.Z);
            if (chunk != null && chunk.IsReady)
            {
                return chunk;
            }

            _stubChunk.SetPosition(position);
            return _stubChunk;
        }

        private IChunk GetChunkInstance(Vector2i chunkPos)
        {
            if (!IsCorrectChunkPosition(chunkPos))
            {
                _stubChunk.SetPosition(chunkPos);
                return _stubChunk;
            }
            return Chunks.Get(chunkPos.X, chunkPos.Z);
        }

        public IChunklet GetChunkletData(Vector3i pos)
        {
            // The vertical range is checked first, since chunklets exist only for Y from 0 to 15.
            if (pos.Y < 0 || pos.Y >= MaxChunkletY)
            {
                return _stubChunklet;
            }

            if (!IsCorrectChunkPosition((Vector2i) pos) || Chunks.Get(pos.X, pos.Z) == null)
            {
                return _stubChunklet;
            }

            IChunklet[] chunklets = Chunks.Get(pos.X, pos.Z).Chunklets;
            // A present chunk is used here whether or not it is ready; a chunk with no chunklet
            // array gives the stub.
            return chunklets != null ? chunklets[pos.Y] : _stubChunklet;
        }

        public bool IsCorrectChunkPosition(Vector2i position)
        {
            return Chunks.IsCorrectIndex(position.X, position.Z);
        }

        public bool IsCorrectChunkletPosition(Vector3i position)
        {
            return IsCorrectChunkPosition((Vector2i) position) && position.Y >= 0 && position.Y < MaxChunkletY;
        }

        public bool IsChunkPresent(Vector2i position)
        {
            if (!Chunks.IsCorrectIndex(position.X, position.Z))
            {
                return false;
            }

            IChunk chunk = Chunks.Get(position.X, position.Z);
            // Present means inside the grid, stored, and ready.
            return chunk != null && chunk.IsReady;
        }

        public void SetChunk(IChunk chunk)
        {
            Vector2i pos = chunk.Position;
            Chunks.Set(chunk, pos.X, pos.Z);
        }

        public List<Vector2i> GetOldChunks(Vector2i min, Vector2i max)
        {
            // Returns the positions inside the current bounds that fall outside the new ones;
            // every call reuses the same list instance.
            var oldBounds = new Bounds2i(MinChunk, MaxChunk);
            var newBounds = new Bounds2i(min, max);

            oldBounds.Substract(newBounds, ref _tempBoundsList);
            return _tempBoundsList;
        }

        public void Resize(Bounds2i newBounds)
        {
            Chunks.Resize(newBounds);
        }


        public bool IsMaterialInAABB(AABB entityAABB, BlockMaterial blockMaterial)
        {
            // Bounds are rounded to whole cells and the range is inclusive, e.g. MinX 0.4 and MaxX
            // 1.6 scan x from 0 to 2; the first matching block returns true.
            int minX = MathU.RoundToInt(entityAABB.MinX);
            int maxX = MathU.RoundToInt(entityAABB.MaxX);
            int minY = MathU.RoundToInt(entityAABB.MinY);
            int maxY = MathU.RoundToInt(entityAABB.MaxY);
            int minZ = MathU.RoundToInt(entityAABB.MinZ);
            int maxZ = MathU.RoundToInt(entityAABB.MaxZ);

            for (int x = minX; x <= maxX; x++)
                for (int y = minY; y <= maxY; y++)
                    for (int z = minZ; z <= maxZ; z++)
                    {
                        Block.Block block = GetBlock(x, y, z);

                        if (block != null && block.Material == blockMaterial)
                        {
                            return true;
                        }
                    }
            return false;
        }

        public List<AABB> GetCollidingBoundingBoxes(AABB entityAABB)
        {
            // The list is shared: each call clears it, so callers must copy the results before the
            // next call.
            _collidingBoundingBoxes.Clear();

            int minX = MathU.FastFloor(entityAABB.MinX);
            // Adding 1 before flooring extends the scan one cell past the box's top edge on each
            // axis, e.g. MinX 2.3 and MaxX 2.9 scan x 2 and 3.
            int maxX = MathU.FastFloor(entityAABB.MaxX + 1.0f);
            int minY = MathU.FastFloor(entityAABB.MinY);
            int maxY = MathU.FastFloor(entityAABB.MaxY + 1.0f);
            int minZ = MathU.FastFloor(entityAABB.MinZ);
            int maxZ = MathU.FastFloor(entityAABB.MaxZ + 1.0f);

            for (int x = minX; x <= maxX; x++)
                for (int z = minZ; z <= maxZ; z++)
                    for (int y = minY - 1; y <= maxY; y++)
                    {
                        Block.Block block = GetBlock(x, y, z);

                        if (block != null)
                        {
                            // Each block appends its own boxes, given the entity box to test
                            // against.
                            block.AddCollisionBoxesToList(this, x, y, z, entityAABB, _collidingBoundingBoxes);
                        }
                    }

            return _collidingBoundingBoxes;
        }

        public BlockMaterial GetBlockMaterial(int x, int y, int z)
        {
            Block.Block block = GetBlock(x, y, z);
            // A missing block counts as air.
            return block == null ? BlockMaterial.Air : block.Material;
        }

        public bool IsAnyLiquid(AABB entityAABB)
        {
            int minX = MathU.RoundToInt(entityAABB.MinX);
            int maxX = MathU.RoundToInt(entityAABB.MaxX);
            int minY = MathU.RoundToInt(entityAABB.MinY);
            int maxY = MathU.RoundToInt(entityAABB.MaxY);

            int minZ = MathU.RoundToInt(entityAABB.MinZ);
            int maxZ = MathU.RoundToInt(entityAABB.MaxZ);

            // A negative minimum starts the scan one cell below its rounded value; positive
            // minimums are not widened.
            if (entityAABB.MinX < 0)
            {
                minX -= 1;
            }

            if (entityAABB.MinY < 0)
            {
                minY -= 1;
            }

            if (entityAABB.MinZ < 0)
            {
                minZ -= 1;
            }

            for (int x = minX; x <= maxX; ++x)
                for (int y = minY; y <= maxY; ++y)
                    for (int z = minZ; z <= maxZ; ++z)
                    {
                        Block.Block block = GetBlock(x, y, z);

                        if (block != null && block.Material.IsLiquid)
                        {
                            return true;
                        }
                    }

            return false;
        }

        private bool IsSurroundedBySolidsChunklet(IChunklet chunklet)
        {
            // A stub chunklet counts as enclosed, so it is never visible.
            if (chunklet.IsStub)
            {
                return true;
            }

            for (int i = 0, count = Vector3i.Directions.Length; i < count; i++)
            {
                Vector3i adjChunkletPos = chunklet.Position + Vector3i.Directions[i];

                // Neighbours below the bottom layer are skipped, so the world floor acts as a
                // solid side.
                if (adjChunkletPos.Y < 0)
                {
                    continue;
                }

                // Neighbours outside the grid come back as the stub chunklet, and its IsSolid
                // value decides for them.
                if (!GetChunkletData(adjChunkletPos).IsSolid)
                {
                    return false;
                }
            }

            return true;
        }

        public BlockData GetBlockData(Vector3i pos)
        {
            return GetBlockData(pos.X, pos.Y, pos.Z);
        }
    }
}
