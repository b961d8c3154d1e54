using System;
using Planet.Controller.Map;
using Planet.Model.Map.Block;
using Planet.Tools.Map;
using protocol;
using UnityEngine;

namespace Planet.Model.Map
{
    /// <summary>
    /// A 16×256×16 column of the map. It starts as a placeholder without content; Initialize swaps
    /// in the decoded content and creates its 16 chunklets, one per 16 blocks of height.
    /// </summary>
    public class Chunk : IChunk
    {
        public const int Width = 16;
        public const int Height = 256;
        public const int Length = 16;

        /// <summary>
        /// What is read above the top of the world: air in full sky light.
        /// </summary>
        private static readonly BlockData AboveWorld = new BlockData(0, 0, 15, 0);

        private IChunkContent _content;

        /// <summary>
        /// Height map of a chunk without content, all zero, so the light and block services can
        /// index it on placeholders and stubs.
        /// </summary>
        private readonly short[][] _emptyHeightMap = ChunkContent.NewColumns<short>();

        public event Action<IChunk> Disposed;

        public Chunk(Vector2i position)
        {
            Position = position;
        }

        public bool IsSpawnChunk { get; set; }

        /// <summary>
        /// Per column (x, z): the y above the highest opaque block, 0 for a column without one.
        /// </summary>
        public short[][] HeightMap
        {
            get
            {
                var content = _content;
                return content != null ? content.HeightMap : _emptyHeightMap;
            }
        }

        public byte[][] Biomes
        {
            get
            {
                var content = _content;
                return content != null ? content.Biomes : null;
            }
        }

        /// <summary>
        /// Indexed by layer (y / 16); null until the first Initialize.
        /// </summary>
        public IChunklet[] Chunklets { get; private set; }

        public Vector2i Position { get; protected set; }

        public bool IsDisposed { get; private set; }

        public virtual bool IsStub
        {
            get { return false; }
        }

        public long TTL
        {
            get
            {
                var content = _content;
                return content != null ? content.TTL : 0;
            }
        }

        public long RenterId
        {
            get
            {
                var content = _content;
                return content != null ? content.RenterId : 0;
            }
        }

        public bool IsReady { get; set; }

        /// <summary>
        /// Releases the content to its pool; the chunklets are disposed by their owner.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            var content = _content;
            _content = null;
            if (content != null)
                content.Dispose();
            if (Disposed != null)
                Disposed(this);
        }

        public void SetBlockData(BlockData blockData, Vector3i pos)
        {
            SetBlockData(blockData, pos.X, pos.Y, pos.Z);
        }

        /// <summary>
        /// Stores the block and keeps the solid and empty counts of its chunklet up to date.
        /// </summary>
        public void SetBlockData(BlockData blockData, int x, int y, int z)
        {
            var content = _content;
            if (content == null || y < 0 || y >= Height)
                return;
            var index = (x << 12) | (y << 4) | z;
            var old = content.Blocks[index];
            content.Blocks[index] = blockData;
            var chunklets = Chunklets;
            if (chunklets == null)
                return;
            var chunklet = chunklets[y >> 4];
            chunklet.SolidBlocksCount += (blockData.IsTransparent ? 0 : 1) - (old.IsTransparent ? 0 : 1);
            chunklet.EmptyBlocksCount += (blockData.IsEmpty ? 1 : 0) - (old.IsEmpty ? 1 : 0);
        }

        /// <summary>
        /// Stores the value only; for changes of light and flags that leave the block as it is.
        /// </summary>
        public void SetBlockLite(BlockData blockData, int x, int y, int z)
        {
            var content = _content;
            if (content != null && y >= 0 && y < Height)
                content.Blocks[(x << 12) | (y << 4) | z] = blockData;
        }

        public BlockData GetBlockData(Vector3i pos)
        {
            return GetBlockData(pos.X, pos.Y, pos.Z);
        }

        /// <summary>
        /// Takes local x and z and world y. Without content, or below the world, gives the stub
        /// block; above the world, air in full sky light.
        /// </summary>
        public BlockData GetBlockData(int x, int y, int z)
        {
            var content = _content;
            if (content == null || y < 0)
                return BlockDataFactory.StubBlockData;
            if (y >= Height)
                return AboveWorld;
            return content.Blocks[(x << 12) | (y << 4) | z];
        }

        public void Update(long renterId, bool isSpawn)
        {
            var content = _content;
            if (content != null)
                content.RenterId = renterId;
            IsSpawnChunk = isSpawn;
        }

        /// <summary>
        /// Takes over new content (the old one goes back to its pool), creates the chunklets on
        /// first use, and recounts their blocks and height-map flags.
        /// </summary>
        public void Initialize(Vector2i pos, IChunkContent content, IChunkletsController chunkletsController)
        {
            Position = pos;
            var old = _content;
            _content = content;
            if (old != null && old != content)
                old.Dispose();
            if (Chunklets == null)
                Chunklets = chunkletsController.CreateChunklets(this);
            var chunklets = Chunklets;
            if (chunklets == null)
                return;

            for (var layer = 0; layer < chunklets.Length; layer++)
            {
                int solid = 0, empty = 0;
                for (var x = 0; x < Width; x++)
                    for (var y = layer << 4; y < (layer + 1) << 4; y++)
                        for (var z = 0; z < Length; z++)
                        {
                            var blockData = content.Blocks[(x << 12) | (y << 4) | z];
                            if (!blockData.IsTransparent)
                                solid++;
                            if (blockData.IsEmpty)
                                empty++;
                        }
                chunklets[layer].SolidBlocksCount = solid;
                chunklets[layer].EmptyBlocksCount = empty;
            }

            ResetHasBlockOnHeightMapFlagOnChunklets();
            for (var x = 0; x < Width; x++)
                for (var z = 0; z < Length; z++)
                    chunklets[Math.Min(content.HeightMap[x][z] >> 4, chunklets.Length - 1)].HasBlockOnHeightMap = true;
        }

        public void ResetHasBlockOnHeightMapFlagOnChunklets()
        {
            var chunklets = Chunklets;
            if (chunklets == null)
                return;
            for (var i = 0; i < chunklets.Length; i++)
                chunklets[i].HasBlockOnHeightMap = false;
        }

        /// <summary>
        /// The chunk that holds a world position; floors for negative coordinates.
        /// </summary>
        public static Vector2i ToChunkPosition(Vector3i worldPos)
        {
            return new Vector2i(worldPos.X >> 4, worldPos.Z >> 4);
        }

        public static Vector2i ToChunkPosition(int x, int z)
        {
            return new Vector2i(x >> 4, z >> 4);
        }

        /// <summary>
        /// Position inside the chunk: x and z in 0..15, y unchanged.
        /// </summary>
        public static Vector3i ToLocalPosition(Vector3i worldPos)
        {
            return new Vector3i(worldPos.X & 15, worldPos.Y, worldPos.Z & 15);
        }

        public static Vector3i ToLocalPosition(int x, int y, int z)
        {
            return new Vector3i(x & 15, y, z & 15);
        }

        public static Vector3i ToWorldPosition(Vector2i chunkPos, Vector3i localPos)
        {
            return new Vector3i((chunkPos.X << 4) + localPos.X, localPos.Y, (chunkPos.Z << 4) + localPos.Z);
        }

        /// <summary>
        /// World position of a server position, which is the chunk plus an offset inside it.
        /// </summary>
        public static Vector3 ToWorldPosition(pMapPosition position)
        {
            return new Vector3(position.chunk_position.x * Width + position.x, position.y,
                position.chunk_position.z * Length + position.z);
        }

        /// <summary>
        /// The inverse of ToWorldPosition(pMapPosition): the offset of a world position from the
        /// corner of the given chunk.
        /// </summary>
        public static Vector3 ToPlayerLocalPosition(Vector3 worldPos, Vector2i chunkPos)
        {
            return new Vector3(worldPos.x - chunkPos.X * Width, worldPos.y, worldPos.z - chunkPos.Z * Length);
        }
    }
}
