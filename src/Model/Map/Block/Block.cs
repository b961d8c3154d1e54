using System;
using System.Collections.Generic;
using Planet.Model.Atlas;
using Planet.Enums;
using Planet.Model.Entity;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Model.Particles;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block
{
    /// <summary>
    /// Base block type: holds per-type properties set through chained setters, and virtual hooks
    /// that subtypes override for size, offsets, placement and rendering.
    /// </summary>
    public class Block
    {
        protected const float _minParticleFaceOffset = 0.0f;
        protected const float _maxParticleFaceOffset = 0.04f;
        protected const float _particleFaceAdjustFactor = 0.03f;

        private Rect _texture;
        private string _keyName;

        public Block(byte id, BlockMaterial material)
        {
            Id = id;
            Material = material;

            // Liquid materials count as translucent; transparent materials also get a transparent
            // texture by default.
            IsTransparent = material.IsTransparent;
            IsTranslucent = material.IsLiquid;
            IsTransparentTexture = material.IsTransparent;
            Slipperiness = 0.6f;

            CanProvidePower = false;
            Collidable = true;

            BlockContainer = false;
            IsCube = true;
            IsSolid = true;
            IconLocalYScale = 1.0f;
            // Opacity follows transparency: 0 lets sky light through fully, 15 blocks it fully.
            LightOpacity = (byte) (IsTransparent ? 0 : 15);
        }

        /// <summary>
        ///     Minimal cursor size to ensure block visibility
        /// </summary>
        protected static readonly Vector3 DefaultCursorSize = new Vector3(0.05f, 0.05f, 0.05f);

        /// <summary>
        /// One shared System.Random for all blocks; it is not thread-safe, so it should only be
        /// used from one thread.
        /// </summary>
        protected static readonly System.Random Rnd = new System.Random();

        protected virtual Vector3 DefaultSize
        {
            get { return Vector3.one; }
        }

        protected virtual Vector3 DefaultCenterOffset
        {
            get { return Vector3.zero; }
        }

        #region Properties

        protected IBlockBuilder BlockBuilder { get; set; }

        public Vector3[][] Vertices { get; protected set; }

        /// <summary>
        ///     The block Id.
        /// </summary>
        public byte Id { get; private set; }

        /// <summary>
        ///     Name of the block
        /// </summary>
        protected string Name { get; private set; }

        protected string TextureName { get; private set; }

        public ItemCategory ItemCategory { get; private set; }

        public BlockMaterial Material { get; private set; }

        /// <summary>
        ///     Gets sky light opacity of this type of block (0 - max transparency, 15 - max opacity)
        /// </summary>
        public byte LightOpacity { get; protected set; }

        /// <summary>
        ///     Determines if block is transparent i.e. allow sun light passing through
        /// </summary>
        public bool IsTransparent { get; protected set; }

        /// <summary>
        ///     The graphical representation has holes inside (for example water graphic)
        /// </summary>
        public bool IsTransparentTexture { get; protected set; }

        public bool IsTranslucent { get; protected set; }

        /// <summary>
        ///     determines how hard the block is to break. Unbreakable blocks has hardness -1
        /// </summary>
        public float BlockHardness { get; protected set; }

        /// <summary>
        ///     For explodable blocks. Determines how much effort is required to destroy this block (as if explosion hit energy is
        ///     10 times this value)
        /// </summary>
        public float BlockResistance { get; protected set; }

        /// <summary>
        ///     True if the block is a container like furnace or chest
        /// </summary>
        public bool BlockContainer { get; protected set; }

        /// <summary>
        ///     How slippery the block is. Commonly 0.6f for default blocks. Slipperier blocks like ice has value of 0.98f
        /// </summary>
        public float Slipperiness { get; set; }

        /// <summary>
        ///     True if block can be collided with etc. false if is air
        /// </summary>
        public bool Collidable { get; private set; }

        /// <summary>
        ///     User for signal logic blocks
        /// </summary>
        public bool CanProvidePower { get; protected set; }

        /// <summary>
        ///     Determines if block is cube (not a half block or stair or such
        /// </summary>
        public bool IsCube { get; protected set; }

        /// <summary>
        ///     Determines if block is solid (i.e inventory can not be put inside this block
        /// </summary>
        public bool IsSolid { get; protected set; }

        public float IconLocalYScale { get; protected set; }

        /// <summary>
        ///     Determines if this block should not be displayed in players inventory. Mostly used for blocks that can be placed
        ///     inside other blocks
        /// </summary>
        public bool DontAddToPalette { get; private set; }

        public bool IsPartlyTransparent
        {
            get
            {
                return Id == (byte)BlockType.TallGrass;
            }
        }

        public bool IsStub
        {
            get
            {
                return Id == (byte)BlockType.Stub;
            }
        }

        public virtual int SubBlocksCount
        {
            get
            {
                return 1;
            }
        }

        #endregion Properties

        /// <summary>
        /// Must run before Build or BuildTool; without a builder Build returns false and BuildTool
        /// returns an empty mesh.
        /// </summary>
        public virtual void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateSimpleBlockBuilder();
            Vertices = BlockBuilder.Vertices;
        }

        /// <summary>
        ///     Offset used on block tool creation.
        /// </summary>
        public virtual Vector3 BaseBuildToolOffset
        {
            get { return new Vector3(0f, -0.8f, 0f); }
        }

        #region set block properties

        /// <summary>
        ///     Sets block resistance
        /// </summary>
        /// <param name="resistance">Block resistance</param>
        /// <returns>this</returns>
        public Block SetResistance(float resistance)
        {
            // Resistance is stored as three times the given value; SetHardness may raise it
            // afterwards.
            BlockResistance = resistance * 3.0f;
            return this;
        }

        /// <summary>
        ///     Sets block hardness
        /// </summary>
        /// <param name="hardness">Block hardness (-1 - unbreakable block)</param>
        /// <returns>this</returns>
        public Block SetHardness(float hardness)
        {
            BlockHardness = hardness;
            // Hardness enforces a floor of five times the hardness on resistance; hardness 2 gives
            // at least 10. Calling SetResistance after SetHardness overwrites this floor.
            if (BlockResistance < hardness * 5.0f)
            {
                BlockResistance = hardness * 5.0f;
            }
            return this;
        }

        /// <summary>
        ///     Sets block to be unbreakable
        /// </summary>
        public Block SetBlockUnbreakable()
        {
            // -1 is the marker IsBlockBreakable checks against, and the floor check leaves
            // resistance unchanged for negative hardness.
            SetHardness(-1.0f);
            return this;
        }

        /// <summary>
        ///     Sets block name (in lowercase)
        /// </summary>
        /// <param name="name">block name</param>
        public Block SetKeyName(string name)
        {
            _keyName = name;
            return this;
        }

        /// <summary>
        ///     Sets block uv mapping. Each block is mapped to 16x16 uv map.
        /// </summary>
        /// <param name="textureName">Texture name of the block</param>
        /// <returns>this</returns>
        public Block SetTextureName(string textureName)
        {
            TextureName = textureName;
            return this;
        }

        public Block SetItemCategory(ItemCategory itemCategory)
        {
            ItemCategory = itemCategory;
            return this;
        }

        #endregion

        #region virtual methods

        /// <summary>
        ///     Gets block name
        /// </summary>
        /// <param name="metaData">Block Metadata</param>
        /// <returns>Block name</returns>
        public virtual string GetName(byte metaData = 0)
        {
            return Name;
        }

        public virtual string GetDisplayName(byte metaData = 0)
        {
            return Name;
        }

        /// <summary>
        ///     Determines if the block could be placed in this position
        /// </summary>
        /// <param name="map">Block map</param>
        /// <param name="side">Cursor orientation - determines where new block will be placed</param>
        /// <returns>True if block can be put in specific position</returns>
        public virtual bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
        {
            // Placement is refused when the target cell holds a block that is not replaceable,
            // lies in a spawn chunk, or when the clicked block is a cross block.
            var neighbor = hitPosition + (Vector3i)side; // Where new block will be placed
            var neighborBlock = map.GetBlock(neighbor.X, neighbor.Y, neighbor.Z); //get block in new block position 
            var blockData = map.GetBlockData(hitPosition.X, hitPosition.Y, hitPosition.Z);
            bool isSpawn = map.GetChunk(Chunk.ToChunkPosition(neighbor)).IsSpawnChunk;

            return (neighborBlock == null || neighborBlock.Material.Replaceable) && !isSpawn && !blockData.IsCrossBlock;     // block could be placed   
        }

        /// <summary>
        ///     This is called when block is activated (for example player clicks with the right mouse button on this block)
        /// </summary>
        /// <param name="map">Minecraft map</param>
        /// <param name="blocksProcessService">Service for putting and removing blocks ing game</param>
        /// <param name="position">Block position</param>
        /// <param name="blockData">Block data</param>
        public virtual bool OnBlockActivated(IMap map, IBlocksProcessService blocksProcessService, Vector3i position, BlockData blockData)
        {
            return false;
        }

        /// <summary>
        ///     This function is called on the server only when an adjacent block is changed to notify this block of the change.
        /// </summary>
        public virtual void OnNeighborBlockChange(IBlocksProcessService blockProcessService, IMap map, Vector3i position, Vector3i direction)
        {
        }

        public virtual void BreakBlock(IMap map, IBlocksProcessService blockProcessService, Vector3i position, float? particlesLight = null, bool sendEvent = true)
        {
            // Unbreakable blocks (hardness -1) are left untouched.
            if (IsBlockBreakable)
            {
                blockProcessService.RemoveBlock(position, sendEvent);
            }
        }

        /// <summary>
        ///     Gets block particle properties
        /// </summary>
        /// <param name="map">Model</param>
        /// <param name="pos">Block position</param>
        /// <returns>Block particle properties (null - no block particles)</returns>
        public virtual ParticleProperty GetParticleProperty(IMap map, Vector3i pos)
        {
            return null;
        }

        public virtual CubeFace TransformFace(CubeFace localFace, CardinalDirections dir)
        {
            return localFace;
        }

        /// <summary>
        ///     Gets face index for determining rendering.
        /// </summary>
        /// <param name="face">Cube face</param>
        /// <returns>Returns one of Vector3i.Directions if is not transparent; returns Vector.zero if is transparent</returns>
        public virtual Vector3i GetAlphaCoords(CubeFace face)
        {
            // Transparent blocks all return zero, so the renderer treats their faces as alpha
            // regardless of direction.
            return IsTransparent ? Vector3i.Zero : Vector3i.Directions[(int)face];
        }

        /// <summary>
        ///     Gets block size
        /// </summary>
        /// <param name="metaData">Block data</param>
        public virtual Vector3 GetSize(byte metaData)
        {
            return Vector3.one;
        }

        /// <summary>
        ///     Gets block size
        /// </summary>
        /// <param name="metaData">Block data</param>
        /// <param name="map">Minecraft map</param>
        /// <param name="position">Block position</param>
        public virtual Vector3 GetSize(byte metaData, IMap map, Vector3i position)
        {
            return GetSize(metaData);
        }

        /// <summary>
        ///     Gets block size
        /// </summary>
        public virtual Vector3 GetSize(byte metaData, int upperHalf, int isExternal)
        {
            return GetSize(metaData);
        }

        /// <summary>
        ///     Gets size of block cursor model
        /// </summary>
        /// <param name="metaData">Block data</param>
        /// <returns>Size of block cursor</returns>
        public virtual Vector3 GetCursorSize(byte metaData)
        {
            return GetSize(metaData) + DefaultCursorSize;
        }

        /// <summary>
        ///     Gets size of block cursor model
        /// </summary>
        /// <param name="metaData">Block data</param>
        /// <param name="map">Block map context</param>
        /// <param name="position">Block position</param>
        /// <returns>Size of block cursor</returns>
        public virtual Vector3 GetCursorSize(byte metaData, IMap map, Vector3i position)
        {
            return GetCursorSize(metaData);
        }

        /// <summary>
        ///     Gets offset between block absolute position and center of the block.
        /// </summary>
        public virtual Vector3 GetCenterOffset(byte metaData, IMap map, Vector3i position)
        {
            // Center is half the size plus the cursor offset; a full cube with no offset gives
            // (0.5, 0.5, 0.5).
            return GetSize(metaData) / 2.0f + GetCursorOffset(metaData, map, position);
        }

        /// <summary>
        ///     Gets block offset
        /// </summary>
        /// <param name="metaData">Block data</param>
        /// <returns>Block offset</returns>
        public virtual Vector3 GetOffset(byte metaData)
        {
            return Vector3.zero;
        }

        /// <summary>
        ///     Gets block collision offset
        /// </summary>
        /// <param name="metaData">Block data</param>
        /// <param name="map">Block map</param>
        /// <param name="position">Block position</param>
        public virtual Vector3 GetCollisionOffset(byte metaData, IMap map, Vector3i position)
        {
            return GetCollisionOffset(metaData);
        }

        /// <summary>
        ///     Gets block collision offset
        /// </summary>
        /// <param name="metaData">Block data</param>
        public virtual Vector3 GetCollisionOffset(byte metaData)
        {
            return GetOffset(metaData);
        }

        /// <summary>
        ///     Gets block collision offset
        /// </summary>
        /// <returns>Block offset</returns>
        public virtual Vector3 GetCollisionOffset(byte metaData, int upperHalf, int isExternal, int isInternal)
        {
            return GetCollisionOffset(metaData);
        }

        /// <summary>
        ///     Gets block cursor offset
        /// </summary>
        /// <param name="metaData">Block data</param>
        public virtual Vector3 GetCursorOffset(byte metaData)
        {
            return GetOffset(metaData);
        }

        /// <summary>
        ///     Gets block cursor offset
        /// </summary>
        /// <param name="metaData">Block data</param>
        /// <param name="map">Block map</param>
        /// <param name="position">Block position</param>
        public virtual Vector3 GetCursorOffset(byte metaData, IMap map, Vector3i position)
        {
            return GetCursorOffset(metaData);
        }

        /// <summary>
        ///     Gets block metadata to build block from
        /// </summary>
        /// <param name="direction">View direction</param>
        /// <param name="map">Block model</param>
        /// <param name="cursorPos">Cursor position</param>
        /// <param name="currentSubBlock">Data of currently selected sub block</param>
        /// <returns>Block build metadata</returns>
        public virtual BlockMetaData GetMetaData(CardinalDirections direction, IMap map, Vector3i cursorPos, byte currentSubBlock)
        {
            // Multi-variant blocks encode the selected sub block directly; other blocks use the
            // direction-based overload.
            return SubBlocksCount > 1 ? new BlockMetaData(currentSubBlock) : GetMetaData(direction, map, cursorPos);
        }

        /// <summary>
        ///     Gets block metadata to build block from
        /// </summary>
        /// <param name="direction">View direction</param>
        /// <param name="map">Block model</param>
        /// <param name="cursorPos">Cursor position</param>
        /// <returns>Block build metadata</returns>
        public virtual BlockMetaData GetMetaData(CardinalDirections direction, IMap map, Vector3i cursorPos)
        {
            return new BlockMetaData();
        }

        #endregion virtual methods

        #region building

        /// <summary>
        ///     Builds this block in mesh
        /// </summary>
        /// <param name="localPos">Block model position</param>
        /// <param name="worldPos">Map world position</param>
        /// <param name="map">Block model</param>
        /// <param name="mesh">Target block mesh instance</param>
        /// <param name="onlyLight">Indicates if vertices should build with light factor</param>
        /// <param name="blockData">Block data</param>
        /// <param name="onlyFace">Face to build. Null if build all faces</param>
        public bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight, BlockData blockData, Block block, CubeFace? onlyFace = null)
        {
            // Short-circuits to false when InitBuilder has not run.
            return BlockBuilder != null && BlockBuilder.Build(localPos, worldPos, map, mesh, onlyLight, blockData, block, onlyFace);
        }

        /// <summary>
        ///     Gets block tool mesh (used in assets only)
        /// </summary>
        /// <param name="metaData">Block Metadata</param>
        public IMeshData BuildTool(byte metaData = 0)
        {
            return BlockBuilder == null ? MeshData.Empty : BlockBuilder.BuildTool(this, metaData);
        }


        #endregion building

        /// <summary>
        ///     Scale for the block's droppable part when it falls.
        ///     Some time it differs from situation to situation.
        ///     It is overridden in TallGrass.cs and calls each time when grass falls from tall grass
        /// </summary>
        public virtual Vector3 DroppableItemScale()
        {
            return new Vector3(0.3f, 0.3f, 0.3f);
        }

        /// <summary>
        ///     Gets block texture coord in texture map
        /// </summary>
        /// <param name="face">Block side</param>
        /// <param name="metaData">Block Metadata</param>
        public virtual Rect GetPreviewFace(CubeFace face, byte metaData = 0)
        {
            return GetFace(face, CardinalDirections.North, metaData);
        }

        /// <summary>
        ///     Gets block texture coord in texture map
        /// </summary>
        /// <param name="face">Block side</param>
        /// <param name="dir">Subblock direction. Not used by default</param>
        /// <param name="metaData">Block Metadata</param>
        public virtual Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            return _texture;
        }

        public virtual void RegisterTexture(IAtlasResources atlasResources)
        {
            _texture = atlasResources.GetTextureRect(TextureName);
        }

        public virtual CardinalDirections GetDirection(int direction)
        {
            return CardinalDirections.North;
        }

        #region Block states

        public bool IsWater
        {
            get
            {
                return Id == (byte)BlockType.StationaryWater || Id == (byte)BlockType.FlowingWater;
            }
        }

        public virtual bool IsPlacedRelativePlayer()
        {
            return true;
        }

        public bool IsBlockBreakable
        {
            get
            {
                return !MathU.Approximately(BlockHardness, -1.0f);
            }
        }

        public virtual bool IsInteractive
        {
            get
            {
                return false;
            }
        }

        #endregion Block states

        /// <summary>
        /// Returns a bit mask with bit i set when face i (per Vector3i.Directions) is visible, plus
        /// UpdateRequired when any neighbour is still a stub.
        /// </summary>
        public virtual byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, CubeFace? onlyFace = null)
        {
            byte out_sides = 0; // visible faces mask
            var localPos = Chunk.ToLocalPosition(worldPos);
            var chunkIndex = Chunk.ToChunkPosition(worldPos);
            var chunk = map.GetChunk(chunkIndex);
            for (int i = 0; i < Vector3i.Directions.Length; i++)
            {
                if (onlyFace != null && (int)onlyFace != i)
                {
                    continue;
                }
                BlockData neighborBlockData;
                var np = localPos + Vector3i.Directions[i];

                // Fast neighbor access if in map bounds
                if ((np.X >= 0) && (np.X < 16) && (np.Y >= 0) && (np.Y < 256) && (np.Z >= 0) && (np.Z < 16))
                {
                    neighborBlockData = chunk.GetBlockData(np);
                }
                else
                {
                    var map_nb_pos = worldPos + Vector3i.Directions[i];
                    neighborBlockData = map.GetBlockData(map_nb_pos.X, map_nb_pos.Y, map_nb_pos.Z);
                }

                // A stub neighbour is not yet loaded, so the face is not marked visible but a
                // rebuild is requested.
                if (neighborBlockData.Id == (byte)BlockType.Stub)
                {
                    out_sides |= (byte)VisibleFaceMasks.UpdateRequired;
                }
                else if (neighborBlockData.Id == (byte)BlockType.Air || (neighborBlockData.IsTransparentTexture && neighborBlockData.Id != blockData.Id))
                {
                    out_sides |= (byte)(1 << i);
                }
            }
            return out_sides;
        }

        public Block SetDontAddToPalette(bool dontAdd = true)
        {
            DontAddToPalette = dontAdd;
            return this;
        }

        #region Collisions

        /// <summary>
        ///     Adds block collision AABB to the list if it intersects the entity AABB
        /// </summary>
        /// <param name="x">Absolute block x position</param>
        /// <param name="y">Absolute block y position</param>
        /// <param name="z">Absolute block z position</param>
        public virtual void AddCollisionBoxesToList(IMap map, int x, int y, int z, AABB entityAABB, List<AABB> collisionList)
        {
            var blockData = map.GetBlockData(x, y, z);
            var tempCollisionBox = GetCollisionBoundingBox(blockData, x, y, z, map);
            // Blocks with a box but no obstacle flag, such as ladders and fluids, add nothing to
            // the list.
            if (tempCollisionBox != null && entityAABB.IntersectWith(tempCollisionBox) && blockData.IsObstacle)
            {
                collisionList.Add(tempCollisionBox);
            }
        }

        /// <summary>
        /// Box spans position+offset to position+offset+size; a half-height slab at (2,5,3) with
        /// zero offset gives (2,5,3)-(3,5.5,4). The box comes from a shared pool.
        /// </summary>
        public AABB GetCollisionBoundingBox(BlockData blockData, int x, int y, int z, IMap map)
        {
            var tempPosition = new Vector3i(x, y, z);
            Vector3 offset = GetCollisionOffset(blockData.Metadata, map, tempPosition);
            Vector3 size = (GetCollisionSize(blockData.Metadata, map, tempPosition) + offset);
            return AABB.AABBPool.GetAABB(x + offset.x,
                y + offset.y,
                z + offset.z,
                x + size.x,
                y + size.y,
                z + size.z);
        }

        /// <summary>
        ///     Gets block collision size
        /// </summary>
        public virtual Vector3 GetCollisionSize(byte metaData, IMap map, Vector3i position)
        {
            return GetSize(metaData);
        }

        /// <summary>
        ///     Gets block collision AABB
        /// </summary>
        /// <param name="x">Absolute block x position</param>
        /// <param name="y">Absolute block y position</param>
        /// <param name="z">Absolute block z position</param>
        public virtual AABB GetCollisionBoundingBox(BlockData blockData, int x, int y, int z, IMap map, int upperHalf, int isExternal, int isInternal)
        {
            return GetCollisionBoundingBox(blockData, x, y, z, map);
        }

        public virtual void OnEntityCollidedWithBlock(Map map, int x, int y, int z, IEntity entity)
        {
        }

        public AABB GetCollisionBoundingBox(BlockData blockData, Vector3i pos, IMap map)
        {
            return GetCollisionBoundingBox(blockData, pos.X, pos.Y, pos.Z, map);
        }

        #endregion

        /// <summary>
        ///     This is called when some block is crashed
        ///     Gets the face of block modified uv coordinates
        /// </summary>
        /// <param name="metaData">block Metadata</param>
        public virtual Vector2 GetCrashParticleFace(byte metaData = 0)
        {
            // The random term lies in [0, 0.1) minus 0.03, so before clamping it is in [-0.03,
            // 0.07); clamping keeps it within [0, 0.04].
            var variationRandom = MathU.Clamp((float)Rnd.NextDouble() / 10.0f - _particleFaceAdjustFactor, _minParticleFaceOffset, _maxParticleFaceOffset);
            // The same offset shifts both u and v of the left face's preview texture.
            return new Vector2(GetPreviewFace(CubeFace.Left, metaData).x + variationRandom, GetPreviewFace(CubeFace.Left, metaData).y + variationRandom);
        }

        public virtual void UpdateLocalization()
        {
            // The key set by SetKeyName is resolved from the Blocks table; Name stays null until
            // this runs.
            Name = LangResources.Get(_keyName, "Blocks");
        }

        /// <summary>
        ///     This is called on blocks that depend on 2-3 other blocks
        ///     (for example, tall grass, which depends on the position below it)
        /// </summary>
        /// <param name="blockData">block data</param>
        /// <param name="blockPos">the position of depended block</param>
        public virtual void DependentPut(IBlocksProcessService blockProcessService, byte blockData, Vector3i blockPos)
        {

        }
    }
}
