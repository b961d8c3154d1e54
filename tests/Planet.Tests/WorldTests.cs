/*
 * Tests the block world from network payload to mesh and light. World wires a Map, light service,
 * block data factory, stub block set and Ninject-built block builders around a
 * ChunkContentProvider, and creates an unloaded chunk for every position in its range. Load then
 * packs a chunk into gzipped planes and raises it through the same event service, so the ready
 * chunk replaces that chunk in the map. The tests read blocks, height maps and chunklet flags,
 * build one chunklet mesh, and edit blocks through BlocksProcessService. InlineThreads makes every
 * queued task finish before the assertions run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ICSharpCode.SharpZipLib.GZip;
using Ninject;
using Planet.Controller;
using Planet.Controller.Map;
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Model.Atlas;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Data;
using Planet.Model.Options;
using Planet.Service.ChunkContent;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Service.Network;
using Planet.Tools.Map;
using protocol;
using UnityEngine;
using Xunit;
using Block = Planet.Model.Map.Block.Block;

namespace Planet.Tests
{
    /// <summary>
    /// The world model end to end: chunk payloads decoded by ChunkContentProvider, chunklet meshes
    /// built by ChunkletBuilder, and block edits through BlocksProcessService with its light.
    /// </summary>
    public class WorldTests
    {
        /// <summary>
        /// Block ids index BlockSetStub's 256 slots; id 255 is kept for the stub block.
        /// </summary>
        private const byte Stone = 1;
        private const byte Glass = 20;

        [Fact]
        public void ChunkPayloadGivesTheRightBlockAtEveryWorldPosition()
        {
            // The range creates chunks x -2..0 and z -3..0, but only (-1, -2) gets a payload, so
            // the other chunks stay unloaded.
            var world = new World(new Vector2i(-2, -3), new Vector2i(0, 0));
            // Chunk (-1, -2) spans x -16..-1 and z -32..-17: stone below y 64, one glass block at
            // local (13, 70, 12), that is world (-3, 70, -20), with metadata 3 and light 0x5A.
            world.Load(new Vector2i(-1, -2), (x, y, z) =>
                y < 64 ? new BlockData(Stone, 0, 0, 0)
                : x == 13 && y == 70 && z == 12 ? new BlockData(Glass, 3, 10, 5)
                : new BlockData(0, 0, 15, 0));

            // World x -3 is chunk -1 at local 13 (-16 + 13), and world z -20 is chunk -2 at local
            // 12 (-32 + 12).
            var glass = world.Map.GetBlockData(-3, 70, -20);
            Assert.Equal(Glass, glass.Id);
            Assert.Equal(3, glass.Metadata);
            Assert.Equal(10, glass.SkyLight);
            Assert.Equal(5, glass.BlockLight);
            Assert.IsType<GlassBlock>(world.Map.GetBlock(-3, 70, -20));
            // One step west and one step north of the glass lie in air above y 64.
            Assert.True(world.Map.GetBlockData(-4, 70, -20).IsEmpty);
            Assert.True(world.Map.GetBlockData(-3, 70, -21).IsEmpty);
            // Local (0, 63, 0) is the lowest corner of the chunk, and the next assertion checks
            // the opposite corner at local (15, 0, 15).
            Assert.Equal(Stone, world.Map.GetBlockData(-16, 63, -32).Id);
            Assert.Equal(Stone, world.Map.GetBlockData(-1, 0, -17).Id);
            Assert.True(world.Map.GetBlockData(-1, 64, -17).IsEmpty);
            Assert.False(world.Map.GetBlockData(-1, 63, -17).IsTransparent);
            // The chunks around it are not loaded.
            Assert.True(world.Map.GetBlockData(0, 10, -20).IsStub);
            // (0, 10, -20) lies in chunk (0, -2) and (-3, 10, -16) in chunk (-1, -1). Both chunks
            // are in range but were never loaded.
            Assert.True(world.Map.GetBlockData(-3, 10, -16).IsStub);

            var chunk = world.Map.GetChunk(new Vector2i(-1, -2));
            Assert.Equal(new Vector2i(-1, -2), chunk.Position);
            // HeightMap is indexed [x][z] and holds one above the top stone, 63 + 1. The glass at
            // y 70 in this column does not raise it.
            Assert.Equal(64, chunk.HeightMap[13][12]);
            // Chunklet 3 covers y 48..63, all stone.
            Assert.True(chunk.Chunklets[3].IsSolid);
            // Height 64 lies in chunklet 64 >> 4.
            Assert.True(chunk.Chunklets[4].HasBlockOnHeightMap);
            Assert.False(chunk.Chunklets[3].HasBlockOnHeightMap);
            // Chunklet 4 covers y 64..79: mostly air plus the glass, so it is neither solid nor
            // empty. Chunklet 5 is all air.
            Assert.False(chunk.Chunklets[4].IsSolid);
            Assert.False(chunk.Chunklets[4].IsEmpty);
            Assert.True(chunk.Chunklets[5].IsEmpty);
            // A chunklet's position is (chunk X, layer, chunk Z).
            Assert.Equal(new Vector3i(-1, 4, -2), chunk.Chunklets[4].Position);
        }

        [Fact]
        public void ChunkletMeshHidesTheFacesBetweenSolidBlocks()
        {
            // A single chunk (0, 0), so chunklet-local x equals world x.
            var world = new World(new Vector2i(0, 0), new Vector2i(0, 0));
            // Along x at y 70, z 8: stone, stone, glass.
            world.Load(new Vector2i(0, 0), (x, y, z) =>
                y == 70 && z == 8 && x >= 10 && x <= 12 ? new BlockData(x == 12 ? Glass : Stone, 0, 0, 0)
                : new BlockData(0, 0, 15, 0));
            // Chunklet 4 covers y 64..79 and holds all three blocks.
            var chunklet = world.Map.GetChunk(new Vector2i(0, 0)).Chunklets[4];
            chunklet.NearPlayer = true;

            IMeshData mesh = null;
            // Build hands the mesh to the callback. If the callback is never called, mesh stays
            // null and the assertions below throw.
            new ChunkletBuilder(world.Blocks, world.Map, world.MeshDataFactory).Build(chunklet, (m, c, p) => mesh = m);

            // 3 blocks × 6 faces, less the two faces between the stones and the glass face on the
            // second stone; the stone face toward the glass is drawn.
            var quads = Enumerable.Range(0, mesh.Vertices.Count / 4).Select(i => mesh.Vertices.Skip(i * 4).Take(4).ToList()).ToList();
            // Each quad is four consecutive vertices, so the vertex count must be a multiple of
            // four for this grouping.
            Assert.Equal(15, quads.Count);
            Assert.Equal(mesh.Vertices.Count, mesh.Colors.Count);
            Assert.Equal(mesh.Vertices.Count, mesh.Uv.Count);
            // x 11 is the plane shared by the stones at x 10 and x 11, so no quad may lie flat on
            // it.
            Assert.DoesNotContain(quads, q => q.All(v => v.x == 11f));
            // x 12 is the plane between the second stone and the glass; exactly one quad, the
            // stone's face, lies on it.
            Assert.Single(quads, q => q.All(v => v.x == 12f));
            // Local to the chunklet: y 70 is 6 within layer 4.
            Assert.All(mesh.Vertices, v => Assert.InRange(v.y, 6f, 7f));
        }

        [Fact]
        public void PuttingAndRemovingABlockUpdatesChunkLightAndDirtyChunklets()
        {
            // Each chunk has stone in y 0..9 and lit air above, so the height maps start at 10.
            var world = TwoChunksOfGround();
            var west = world.Map.GetChunk(new Vector2i(-1, 0));
            var east = world.Map.GetChunk(new Vector2i(0, 0));
            // No action service is passed. ProcessModifiedBlockEvent applies a server edit, and
            // this test records no outgoing action.
            var blocks = new BlocksProcessService(world.DataFactory, world.Light, world.Map, null, new InlineThreads());

            // A stone from the server at world (-1, 16, 5): the east edge of chunk (-1, 0) and the
            // bottom of its chunklet 1.
            blocks.ProcessModifiedBlockEvent(new BlockInfo { chunkX = -1, chunkZ = 0, x = 15, y = 16, z = 5, blockType = Stone });

            // The chunk-local (15, 16, 5) of chunk (-1, 0) is world (-16 + 15, 16, 5).
            Assert.Equal(Stone, world.Map.GetBlockData(-1, 16, 5).Id);
            Assert.Equal(1, west.Chunklets[1].SolidBlocksCount);
            // The height becomes one above the new block, 16 + 1.
            Assert.Equal(17, west.HeightMap[15][5]);
            // Under the stone, sky light drops from 15 to 14 all the way down to the ground. Above
            // it, and in the neighbouring column across the chunk border, it stays 15.
            Assert.Equal(14, world.Map.GetBlockData(-1, 15, 5).SkyLight);
            Assert.Equal(14, world.Map.GetBlockData(-1, 10, 5).SkyLight);
            Assert.Equal(15, world.Map.GetBlockData(-1, 17, 5).SkyLight);
            Assert.Equal(15, world.Map.GetBlockData(0, 15, 5).SkyLight);
            // The edit marks its own chunklet, the chunklet below (y 16 is the bottom row of layer
            // 1) and the same layer in the east chunk (x 15 is the east edge). The chunklet above
            // and the lower east chunklet stay clear.
            Assert.Equal(DirtyStatus.Dirty, west.Chunklets[1].Dirty);
            Assert.Equal(DirtyStatus.Dirty, west.Chunklets[0].Dirty);
            Assert.Equal(DirtyStatus.Dirty, east.Chunklets[1].Dirty);
            Assert.Equal(DirtyStatus.Clear, east.Chunklets[0].Dirty);
            Assert.Equal(DirtyStatus.Clear, west.Chunklets[2].Dirty);

            // CheckChunkletToBuild runs on every chunklet of both chunks before the removal, and
            // the same three chunklets are expected dirty again afterwards.
            foreach (var chunklet in west.Chunklets.Concat(east.Chunklets))
                chunklet.CheckChunkletToBuild();
            // Block type None removes the block at that position.
            blocks.ProcessModifiedBlockEvent(new BlockInfo { chunkX = -1, chunkZ = 0, x = 15, y = 16, z = 5, blockType = (byte)BlockTypeByKeys.None });

            Assert.True(world.Map.GetBlockData(-1, 16, 5).IsEmpty);
            Assert.Equal(0, west.Chunklets[1].SolidBlocksCount);
            Assert.True(west.Chunklets[1].IsEmpty);
            // With the stone gone, the height falls back to 10, one above the top ground stone at
            // y 9.
            Assert.Equal(10, west.HeightMap[15][5]);
            Assert.Equal(15, world.Map.GetBlockData(-1, 15, 5).SkyLight);
            Assert.Equal(15, world.Map.GetBlockData(-1, 10, 5).SkyLight);
            Assert.Equal(DirtyStatus.Dirty, west.Chunklets[1].Dirty);
            Assert.Equal(DirtyStatus.Dirty, west.Chunklets[0].Dirty);
            Assert.Equal(DirtyStatus.Dirty, east.Chunklets[1].Dirty);
            Assert.Equal(DirtyStatus.Clear, east.Chunklets[2].Dirty);

            // A block at the top of the world: height 256 is flagged on the top chunklet.
            blocks.ProcessModifiedBlockEvent(new BlockInfo { chunkX = 0, chunkZ = 0, x = 3, y = 255, z = 3, blockType = Stone });
            // The height is 255 + 1. That is one past the last block row, yet it is still flagged
            // on chunklet 15 (255 >> 4).
            Assert.Equal(256, east.HeightMap[3][3]);
            Assert.True(east.Chunklets[15].HasBlockOnHeightMap);
            // The block just under the top stone loses one level of sky light, 15 to 14.
            Assert.Equal(14, world.Map.GetBlockData(3, 254, 3).SkyLight);
        }

        [Fact]
        public void APlayersBlockIsSentAndItsChunkletsRebuiltAtOnce()
        {
            var world = TwoChunksOfGround();
            var chunklets = world.Map.GetChunk(new Vector2i(-1, 0)).Chunklets.Concat(world.Map.GetChunk(new Vector2i(0, 0)).Chunklets);
            // Each chunklet's build handler requires PriorityDirty and records the chunklet's
            // position. Distinct removes repeats if one chunklet fires more than once.
            var rebuilt = new List<Vector3i>();
            foreach (var chunklet in chunklets)
                chunklet.ChunkletBuild += (status, c) =>
                {
                    Assert.Equal(DirtyStatus.PriorityDirty, status);
                    rebuilt.Add(c.Position);
                };
            // DispatchProxy produces an IProcessActionService whose every call goes to
            // ActionRecorder.Invoke.
            var actions = DispatchProxy.Create<IProcessActionService, ActionRecorder>();

            // World (-1, 32, 5): chunk (-1, 0) at local (15, 32, 5), the bottom of its chunklet 2.
            new BlocksProcessService(world.DataFactory, world.Light, world.Map, actions, new InlineThreads())
                .PutBlock(Stone, 0, new Vector3i(-1, 32, 5));

            // PutBlock sends one action, with the chunk-local position, the chunk position, the
            // block id (Stone = 1) and metadata 0, written through each argument's ToString.
            Assert.Equal("PutBlockAction((15, 32, 5), (-1, 0), 1, 0)", ((ActionRecorder)(object)actions).Calls.Single());
            // The rebuilt chunklets are layers 1 and 2 of chunk (-1, 0), since y 32 is the bottom
            // row of layer 2, and layer 2 of chunk (0, 0), across the x 15 edge.
            Assert.Equal(new[] { new Vector3i(-1, 1, 0), new Vector3i(-1, 2, 0), new Vector3i(0, 2, 0) },
                rebuilt.Distinct().OrderBy(p => p.X).ThenBy(p => p.Y));
            // The height is one above the new block, 32 + 1.
            Assert.Equal(33, world.Map.GetChunk(new Vector2i(-1, 0)).HeightMap[15][5]);
        }

        /// <summary>
        /// Chunks (-1, 0) and (0, 0): stone below y 10, air in full sky light above.
        /// </summary>
        private static World TwoChunksOfGround()
        {
            // The range covers exactly the two chunks that are loaded next, so no unloaded chunk
            // sits in range.
            var world = new World(new Vector2i(-1, 0), new Vector2i(0, 0));
            // The same generator is used for both chunks: stone for y 0..9, and air with sky light
            // 15 from y 10 up.
            Func<int, int, int, BlockData> ground = (x, y, z) => y < 10 ? new BlockData(Stone, 0, 0, 0) : new BlockData(0, 0, 15, 0);
            world.Load(new Vector2i(-1, 0), ground);
            world.Load(new Vector2i(0, 0), ground);
            return world;
        }

        /// <summary>
        /// Records the calls made on the interface it stands for.
        /// </summary>
        public class ActionRecorder : DispatchProxy
        {
            /// <summary>
            /// Each entry is the method name followed by its comma-joined arguments.
            /// </summary>
            public readonly List<string> Calls = new List<string>();

            /// <summary>
            /// Every call is recorded and answered with null. No call is forwarded anywhere.
            /// </summary>
            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                Calls.Add(targetMethod.Name + "(" + string.Join(", ", args) + ")");
                return null;
            }
        }

        /// <summary>
        /// A map with stone and glass, fed chunk payloads through ChunkContentProvider as the
        /// network would, with the ready chunks set into the map as MapController does.
        /// </summary>
        private class World
        {
            /// <summary>
            /// One block set is shared by the map, the data factory, the content provider and the
            /// mesh builders.
            /// </summary>
            public readonly BlockSetStub Blocks = new BlockSetStub();
            public readonly Map Map;
            public readonly BlockDataFactory DataFactory;
            public readonly LightCalculationService Light = new LightCalculationService();
            public readonly IMeshDataFactory MeshDataFactory;
            /// <summary>
            /// Load raises chunk data on this instance. The provider is built on the same instance,
            /// so that data reaches it.
            /// </summary>
            private readonly ProcessEventService _events = new ProcessEventService();

            public World(Vector2i minChunk, Vector2i maxChunk)
            {
                // Init must run before Light.Initialize, which is given the map.
                Map = new Map(Blocks);
                Map.Init(minChunk, maxChunk);
                Light.Initialize(Map);
                DataFactory = new BlockDataFactory(Blocks);

                // The kernel provides what the mesh factory and the block builders resolve: a stub
                // atlas, this light service, a constant sun level and MeshData for every
                // IMeshData.
                var kernel = new StandardKernel();
                kernel.Bind<IAtlasResources>().ToConstant(new AtlasStub());
                kernel.Bind<ILightCalculationService>().ToConstant(Light);
                kernel.Bind<ISunLightService>().ToConstant(new NoSunChange());
                kernel.Bind<IMeshData>().To<MeshData>();
                // The factory is created before it is bound as a constant, so builders resolved
                // later get this same instance.
                MeshDataFactory = new MeshDataFactory(kernel, null);
                kernel.Bind<IMeshDataFactory>().ToConstant(MeshDataFactory);
                kernel.Bind<IBlockBuilder>().To<BlockBuilder>().InSingletonScope();
                // Add stores each block under its id and initialises its builder from the kernel.
                Blocks.Add(new StoneBlock(Stone), new BlockBuilderFactory(kernel));
                Blocks.Add(new GlassBlock(Glass), new BlockBuilderFactory(kernel));

                var provider = new ChunkContentProvider(_events, new ContentFactory(), Blocks, DataFactory,
                    new ChunkletsStub(), Map);
                // A finished payload replaces the map's chunk for that position and is marked
                // ready.
                provider.SetChunk += chunk =>
                {
                    Map.SetChunk(chunk);
                    chunk.IsReady = true;
                };
                // The bounds are inclusive. Every position gets a chunk from provider.Create, and
                // a Load for that position replaces it.
                for (var x = minChunk.X; x <= maxChunk.X; x++)
                    for (var z = minChunk.Z; z <= maxChunk.Z; z++)
                        Map.SetChunk(provider.Create(new Vector2i(x, z)));
            }

            /// <summary>
            /// Sends the chunk as the server does: three gzipped planes (ids, metadata, light),
            /// each in x, then z, then y order.
            /// </summary>
            public void Load(Vector2i position, Func<int, int, int, BlockData> cell)
            {
                // Each plane has 16 × 16 × 256 = 65536 bytes, so the metadata plane starts at
                // 65536 and the light plane at 131072.
                var planes = new byte[3 * 65536];
                for (var x = 0; x < 16; x++)
                    for (var z = 0; z < 16; z++)
                        for (var y = 0; y < 256; y++)
                        {
                            // Index = x·4096 + z·256 + y. For example, (13, 70, 12) gives 53248 +
                            // 3072 + 70 = 56390.
                            var index = (x << 12) | (z << 8) | y;
                            var data = cell(x, y, z);
                            planes[index] = data.Id;
                            planes[65536 + index] = data.Data;
                            // The light byte holds both light values exactly as BlockData packs
                            // them.
                            planes[131072 + index] = data.Light;
                        }
                // ToArray is read after the using block, when disposing the gzip stream has
                // written its end. MemoryStream.ToArray still works after the stream is closed.
                var packed = new MemoryStream();
                using (var gzip = new GZipOutputStream(packed))
                    gzip.Write(planes, 0, planes.Length);
                // The position is given both as the event argument and inside the message.
                _events.ProcessChunkDataEvent(position, new pChunkDataEvent
                {
                    packed_tdls = packed.ToArray(),
                    chunk_position = new pChunkPosition { x = position.X, z = position.Z }
                });
            }
        }

        private class BlockSetStub : IBlockSet
        {
            /// <summary>
            /// There is one slot per possible id byte; ids never added read as null.
            /// </summary>
            private readonly Block[] _blocks = new Block[256];

            public void Add(Block block, IBlockBuilderFactory builders)
            {
                _blocks[block.Id] = block;
                block.InitBuilder(builders);
            }

            public Block this[int id]
            {
                // Id 255 always resolves to BlockSet.StubBlock and never reads the array.
                get { return id == 255 ? BlockSet.StubBlock : _blocks[id]; }
            }

            public Block this[string name]
            {
                get { throw new NotSupportedException(); }
            }

            public int BlocksCount
            {
                // The count is the slot count, 256, however many blocks were added.
                get { return _blocks.Length; }
            }

            public bool IsPresent(int id)
            {
                // Id 255 is never reported present, even though the indexer returns a block for
                // it.
                return id != 255 && _blocks[id] != null;
            }

            public IAtlasResources AtlasResources
            {
                get { throw new NotSupportedException(); }
            }
        }

        /// <summary>
        /// One object serves as every atlas. All texture rects are the same 0.1 square, and skin,
        /// texture pack and loading members throw.
        /// </summary>
        private class AtlasStub : IAtlasResources, IAtlas
        {
            public Material Material { get; set; }
            public int Width { get; set; }
            public int Height { get; set; }
            public bool Alpha { get; set; }
            public AtlasType Type
            {
                get { return AtlasType.Opaque; }
            }
            public float GetTileSizeX() { return 1f; }
            public float GetTileSizeY() { return 1f; }

            public IAtlas TransparentAtlas { get { return this; } }
            public IAtlas TranslucentAtlas { get { return this; } }
            public IAtlas OpaqueAtlas { get { return this; } }
            public IAtlas ItemAtlas { get { return this; } }
            public IAtlas CloudsAtlas { get { return this; } }
            public IAtlas HandAtlas { get { return this; } }
            public IAtlas NGUIAtlas { get { return this; } }
            public IAtlas GetAtlas(Block block) { return this; }
            public Rect GetTextureRect(string name) { return new Rect(0f, 0f, 0.1f, 0.1f); }
            public Vector2 GetSkinTextureRect(string name, string atlasName) { throw new NotSupportedException(); }
            public void SetTexturePack(TexturePack texturePack) { throw new NotSupportedException(); }
            public void LoadAtlases(List<string> atlasList) { throw new NotSupportedException(); }
            public Texture2D GetSkinTextureByName(string name) { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The light offset is always 0, and LightLevelChanged is never raised.
        /// </summary>
        private class NoSunChange : ISunLightService
        {
            public event Action LightLevelChanged;
            public void Enable() { }
            public void Disable() { }
            public int CurrentLightLevelOffset
            {
                get { return 0; }
            }
        }

        private class ContentFactory : IChunkContentFactory
        {
            /// <summary>
            /// A new ChunkContent is created for every chunk, and Resize is ignored.
            /// </summary>
            public IChunkContent Create() { return new ChunkContent(); }
            public void Resize(uint newCapacity) { }
        }

        /// <summary>
        /// Creates the chunklets as ChunkletsController does; builds nothing.
        /// </summary>
        private class ChunkletsStub : IChunkletsController
        {
            private readonly ChunkletFactory _factory = new ChunkletFactory();
            public event Action<Vector3i> ChunkletBuiltFinished;
            public bool IsAllChunksBuilded { get; set; }

            /// <summary>
            /// Creates 16 chunklets with layer i at index i, so Chunklets[n].Position has Y = n.
            /// </summary>
            public IChunklet[] CreateChunklets(IChunk chunk)
            {
                return Enumerable.Range(0, 16)
                    .Select(i => _factory.CreateChunklet(new Vector3i(chunk.Position.X, i, chunk.Position.Z), chunk)).ToArray();
            }

            /// <summary>
            /// Building does nothing here; the mesh test calls ChunkletBuilder directly instead.
            /// </summary>
            public void BuildChunklet(IChunklet chunklet) { }
            public void Destroy() { }
            public void Reset() { }
            public void EnableChunkletsRenderer(bool enable) { }
            public void Initialize(int loadRadius) { }
            public void ResizeMap(uint maxChunkCount) { }
        }

        /// <summary>
        /// Runs every task at once, on the calling thread.
        /// </summary>
        private class InlineThreads : IThreadController
        {
            /// <summary>
            /// IsMainThread is always true, so any main-thread check passes.
            /// </summary>
            public bool IsMainThread
            {
                get { return true; }
            }
            public int TasksCount
            {
                get { return 0; }
            }
            /// <summary>
            /// The task runs at once on the caller. Priority, type and head position are ignored,
            /// and the task counts stay 0.
            /// </summary>
            public void AddTask(Action task, Priority priority = Priority.Normal, TaskType type = TaskType.Default, bool toHead = false) { task(); }
            public void AddTaskToMainThread(Action task, bool toHead = false, TaskType taskType = TaskType.Default) { task(); }
            public int TasksCountByPriority(Priority priority) { return 0; }
            public int TasksCountByPriorityAndType(Priority priority, TaskType type) { return 0; }
            public void Clear() { }
            public void Clear(TaskType type) { }
            public void Destroy() { }
        }
    }
}
