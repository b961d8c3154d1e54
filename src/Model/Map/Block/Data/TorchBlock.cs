using Planet.Enums;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Model.Particles;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Torch standing on a block (metadata 5) or leaning on the side of one (1..4, the side it is
    /// on: east, west, south, north). It breaks when that block goes.
    /// </summary>
    public class TorchBlock : CrossBlock
    {
        private static readonly Vector3 Size = new Vector3(0.125f, 0.6f, 0.125f);

        public TorchBlock(byte id)
            : base(id, BlockMaterial.Circuits)
        {
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateTorchBuilder();
            Vertices = BlockBuilder.Vertices;
        }

        /// <summary>
        /// The side of its support the torch is on; Top for a standing torch.
        /// </summary>
        public override CardinalDirections GetDirection(int direction)
        {
            switch (direction)
            {
                case BlocksDataValue.TorchOnEastSide:
                    return CardinalDirections.East;
                case BlocksDataValue.TorchOnWestSide:
                    return CardinalDirections.West;
                case BlocksDataValue.TorchOnSouthSide:
                    return CardinalDirections.South;
                case BlocksDataValue.TorchOnNorthSide:
                    return CardinalDirections.North;
                default:
                    return CardinalDirections.Top;
            }
        }

        /// <summary>
        /// Placed by the clicked side, not by the player's direction.
        /// </summary>
        public override bool IsPlacedRelativePlayer()
        {
            return false;
        }

        public override BlockMetaData GetMetaData(CardinalDirections direction, IMap map, Vector3i cursorPos)
        {
            switch (direction)
            {
                case CardinalDirections.East:
                    return new BlockMetaData(BlocksDataValue.TorchOnEastSide);
                case CardinalDirections.West:
                    return new BlockMetaData(BlocksDataValue.TorchOnWestSide);
                case CardinalDirections.South:
                    return new BlockMetaData(BlocksDataValue.TorchOnSouthSide);
                case CardinalDirections.North:
                    return new BlockMetaData(BlocksDataValue.TorchOnNorthSide);
                default:
                    return new BlockMetaData(BlocksDataValue.TorchOnFloor);
            }
        }

        /// <summary>
        /// Only on the top or a side of an opaque block.
        /// </summary>
        public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
        {
            var support = map.GetBlock(hitPosition.X, hitPosition.Y, hitPosition.Z);
            return side != CardinalDirections.Bottom && support != null && !support.IsTransparent
                   && base.CanBePlaced(map, side, hitPosition);
        }

        public override void OnNeighborBlockChange(IBlocksProcessService blockProcessService, IMap map, Vector3i position, Vector3i direction)
        {
            var torchPos = position + direction;
            var supportPos = torchPos - (Vector3i)GetDirection(map.GetBlockData(torchPos).Metadata);
            if (supportPos == position && map.GetBlock(position.X, position.Y, position.Z) == null)
                BreakBlock(map, blockProcessService, torchPos);
        }

        public override Vector3 GetSize(byte metaData)
        {
            return Size;
        }

        /// <summary>
        /// Centred when standing; against the support's face, raised a little, when leaning.
        /// </summary>
        public override Vector3 GetOffset(byte metaData)
        {
            const float centre = 0.5f - 0.0625f;
            const float far = 1f - 0.125f;
            switch (GetDirection(metaData))
            {
                case CardinalDirections.East:
                    return new Vector3(0f, 0.2f, centre);
                case CardinalDirections.West:
                    return new Vector3(far, 0.2f, centre);
                case CardinalDirections.South:
                    return new Vector3(centre, 0.2f, far);
                case CardinalDirections.North:
                    return new Vector3(centre, 0.2f, 0f);
                default:
                    return new Vector3(centre, 0f, centre);
            }
        }

        /// <summary>
        /// Flame at the top of the torch; particle positions are block centres.
        /// </summary>
        public override ParticleProperty GetParticleProperty(IMap map, Vector3i pos)
        {
            var offset = GetOffset(map.GetBlockData(pos).Metadata);
            var flame = new Vector3(pos.X + offset.x + Size.x / 2 - 0.5f, pos.Y + offset.y + Size.y - 0.5f,
                pos.Z + offset.z + Size.z / 2 - 0.5f);
            return new ParticleProperty(flame, 0, ParticleType.Torch);
        }
    }
}
