using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Vine hanging on the side of an opaque block. Its metadata says which side of its cell it
    /// covers (BlocksDataValue.Vines*); it can be walked through.
    /// </summary>
    public class VinesBlock : GridBlock
    {
        public VinesBlock(byte id)
            : base(id, BlockMaterial.Vine)
        {
            IsSolid = false;
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateGridBuilder();
            Vertices = BlockBuilder.Vertices;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            SetFace(atlasResources.GetTextureRect(TextureName));
        }

        /// <summary>
        /// Placed by the clicked side, not by the player's direction.
        /// </summary>
        public override bool IsPlacedRelativePlayer()
        {
            return false;
        }

        public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
        {
            var wall = map.GetBlock(hitPosition.X, hitPosition.Y, hitPosition.Z);
            return side != CardinalDirections.Top && side != CardinalDirections.Bottom && wall != null
                   && !wall.IsTransparent && base.CanBePlaced(map, side, hitPosition);
        }

        /// <summary>
        /// The vine lies in the clicked block's neighbour on the clicked side, so it covers the
        /// opposite side of its own cell.
        /// </summary>
        public override BlockMetaData GetMetaData(CardinalDirections direction, IMap map, Vector3i cursorPos)
        {
            switch (direction)
            {
                case CardinalDirections.East:
                    return new BlockMetaData(BlocksDataValue.VinesWest);
                case CardinalDirections.West:
                    return new BlockMetaData(BlocksDataValue.VinesEast);
                case CardinalDirections.South:
                    return new BlockMetaData(BlocksDataValue.VinesNorth);
                default:
                    return new BlockMetaData(BlocksDataValue.VinesSouth);
            }
        }

        public override void AddCollisionBoxesToList(IMap map, int x, int y, int z, AABB entityAABB, List<AABB> collisionList)
        {
        }
    }
}
