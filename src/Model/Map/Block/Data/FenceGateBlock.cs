/*
 * Models a one-block fence gate whose metadata holds a facing in its low two bits and an open flag
 * in bit 0x04. GetMetaData writes the facing code at placement, and GetDirection reads it back to
 * choose a thin slab on x or z. GetOffset centres that slab in the cell. Activation flips the open
 * bit, which removes the collision box but leaves the drawn size unchanged.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Model.Particles;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;

using UnityEngine;

using Rect = UnityEngine.Rect;

namespace Planet.Model.Map.Block.Data
{
    public class FenceGateBlock : Block
    {
        private Rect _textureFenceGate;
        private Rect _textureSideFenceGate;
        private Rect _textureTopFenceGate;
        private Rect _textureItem;

        public FenceGateBlock(byte id) : base(id, BlockMaterial.Fence)
        {
            IsCube = false;
        }

        /// <summary>
        /// A gate facing north or south is full width on x and 1/8 thick on z.
        /// </summary>
        protected override Vector3 DefaultSize
        {
            get { return new Vector3(1, 1, 1.0f/8); }
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateFenceGateBuilder();
            Vertices = BlockBuilder.Vertices;
        }

        public override bool IsInteractive { get { return true; } }

        public override Vector3 GetSize(byte metaData)
        {
            // East and West turn the slab to 1/8 on x. The open bit lies outside the two bits
            // GetDirection reads, so opening does not change the size.
            switch (GetDirection(metaData))
            {
                case CardinalDirections.East:
                case CardinalDirections.West:
                    return new Vector3(1.0f / 8, 1, 1);
                default:
                    return DefaultSize;
            }
        }


        public override CardinalDirections GetDirection(int direction)
        {
            // This mapping reverses GetMetaData's codes: East 0x03, West 0x01, South 0x00, North
            // 0x02.
            switch (direction & 0x03)
            {
                case 0x00:
                    return CardinalDirections.South;
                case 0x02:
                    return CardinalDirections.North;
                case 0x01:
                    return CardinalDirections.West;
                case 0x03:
                    return CardinalDirections.East;
                default:
                    return CardinalDirections.North;
            }
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North,
                                     byte metaData = 0x00)
        {
            switch (face)
            {
                case CubeFace.Front:
                case CubeFace.Back:
                case CubeFace.Right:
                case CubeFace.Left:
                    return _textureFenceGate;
                case CubeFace.Top:
                case CubeFace.Bottom:
                    return _textureTopFenceGate;
            }

            return _textureFenceGate;
        }

        public Rect GetSideFace()
        {
            return _textureSideFenceGate;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            // Gate sides use a 0.2 by 0.75 strip of wood, and the top uses a 0.2 square moved by
            // Translate(1, 1).
            _textureFenceGate = atlasResources.GetTextureRect("wood").Scale(0.2f, 0.75f);
            _textureSideFenceGate = atlasResources.GetTextureRect("wood").Scale(0.2f, 0.3f);
            _textureTopFenceGate = atlasResources.GetTextureRect("wood").Scale(0.2f, 0.2f).Translate(1, 1);
            _textureItem = atlasResources.GetTextureRect("fence_gate");
        }

        public override Rect GetPreviewFace(CubeFace face, byte metaData = 0)
        {
            return _textureItem;
        }
        
        public override Vector3 GetOffset(byte metaData)
        {
            // Centres the slab in the cell: a north-facing size of (1, 1, 0.125) gives (0, 0,
            // 0.4375).
            return new Vector3(0.5f - GetSize(metaData).x / 2, 0,
                0.5f - GetSize(metaData).z / 2);
        }

        public override Vector3 GetCursorSize(byte metaData)
        {
            return GetSize(metaData) + DefaultCursorSize;
        }

        public override Vector3 GetCollisionSize(byte metaData, IMap map, Vector3i position)
        {
            // An open gate has no collision box. A closed one collides with its size plus 0.5 in
            // height, because the addition belongs to the conditional's else branch.
            return (metaData & 0x4) == 0x4 ? Vector3.zero : GetSize(metaData)
                + new Vector3(0, 0.5f, 0);
        }

        public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map,
            CubeFace? onlyFace = null)
        {
            byte visibleFaces = base.GetVisibleFaces(blockData, worldPos, map, onlyFace);

            // These ORs leave all bits set, so every face is always reported visible.
            visibleFaces |= 0xFD;
            visibleFaces |= 0xFE;
            visibleFaces |= 0xF7;
            visibleFaces |= 0xFB;

            return visibleFaces;
        }

        public override bool OnBlockActivated(IMap map, IBlocksProcessService blocksProcessService,
                                              Vector3i position, BlockData blockData)
        {
            // Flips only the open bit and writes the block back at the same position.
            blockData.Data = (byte)(blockData.Data ^ 0x04);
            blocksProcessService.PutBlock(blockData.Id, blockData.Data, position, false);

            return true;
        }

        public override BlockMetaData GetMetaData(CardinalDirections direction, IMap map, Vector3i cursorPos)
        {
            var metaData = new BlockMetaData();

            // Any direction other than the four listed leaves DataLo as the new BlockMetaData
            // holds it.
            switch (direction)
            {
                case CardinalDirections.East:
                    metaData.DataLo = 0x03;
                    break;
                case CardinalDirections.West:
                    metaData.DataLo = 0x01;
                    break;
                case CardinalDirections.South:
                    metaData.DataLo = 0x00;
                    break;
                case CardinalDirections.North:
                    metaData.DataLo = 0x02;
                    break;
            }

            return metaData;
        }
    }
}
