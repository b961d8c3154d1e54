using Planet.Enums;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Cube with a front face turned toward the player who placed it (furnace, pumpkin,
    /// dispenser). Metadata 2..5 is the facing: north, south, west, east.
    /// </summary>
    public abstract class DirectionalBlock : Block
    {
        protected DirectionalBlock(byte id, BlockMaterial material)
            : base(id, material)
        {
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateDirectionalBlockBuilder();
            Vertices = BlockBuilder.Vertices;
        }

        public override CardinalDirections GetDirection(int direction)
        {
            switch (direction)
            {
                case BlocksDataValue.FurnaceSouth:
                    return CardinalDirections.South;
                case BlocksDataValue.FurnaceWest:
                    return CardinalDirections.West;
                case BlocksDataValue.FurnaceEast:
                    return CardinalDirections.East;
                default:
                    return CardinalDirections.North;
            }
        }

        /// <summary>
        /// The front faces back at the player, whose view direction is given.
        /// </summary>
        public override BlockMetaData GetMetaData(CardinalDirections direction, IMap map, Vector3i cursorPos)
        {
            switch (direction.Inverse())
            {
                case CardinalDirections.South:
                    return new BlockMetaData(BlocksDataValue.FurnaceSouth);
                case CardinalDirections.West:
                    return new BlockMetaData(BlocksDataValue.FurnaceWest);
                case CardinalDirections.East:
                    return new BlockMetaData(BlocksDataValue.FurnaceEast);
                default:
                    return new BlockMetaData(BlocksDataValue.FurnaceNorth);
            }
        }

        /// <summary>
        /// The block's own face seen on a world face when it faces dir; Front is its front.
        /// </summary>
        public override CubeFace TransformFace(CubeFace worldFace, CardinalDirections dir)
        {
            return AsymmetricBlock.Turn(worldFace, -AsymmetricBlock.QuarterTurns(dir));
        }
    }
}
