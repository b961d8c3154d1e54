/*
 * Stairs that are not a full cube. Placement stores the player's view direction in metadata,
 * GetDirection reads it back from the low two bits, and collision builds a slab plus a half-width
 * step from that direction and the upside-down bit. Collision boxes come from the shared AABB
 * pool, and only those touching the moving entity's box are added.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Stairs: a half slab and a step on the half they climb toward. Metadata 0..3 is that
    /// direction (BlocksDataValue.Stairs*); bit 4 turns the stairs upside down.
    /// </summary>
    public class StairsBlock : Block
    {
        public StairsBlock(byte id, BlockMaterial material)
            : base(id, material)
        {
            IsCube = false;
            // The step leaves part of each neighbour's face open, so those faces are drawn.
            IsTransparentTexture = true;
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateStairsBlockBuilder();
            Vertices = BlockBuilder.Vertices;
        }

        public override CardinalDirections GetDirection(int direction)
        {
            // Masking with 3 keeps only the low two bits, so higher flags in the metadata do not
            // change the direction.
            switch (direction & 3)
            {
                case BlocksDataValue.StairsEast:
                    return CardinalDirections.East;
                case BlocksDataValue.StairsWest:
                    return CardinalDirections.West;
                case BlocksDataValue.StairsSouth:
                    return CardinalDirections.South;
                default:
                    return CardinalDirections.North;
            }
        }

        /// <summary>
        /// The stairs climb the way the player looks.
        /// </summary>
        public override BlockMetaData GetMetaData(CardinalDirections direction, IMap map, Vector3i cursorPos)
        {
            // Unlike DirectionalBlock the direction is not inverted, and the upside-down flag is
            // never set here.
            switch (direction)
            {
                case CardinalDirections.East:
                    return new BlockMetaData(BlocksDataValue.StairsEast);
                case CardinalDirections.West:
                    return new BlockMetaData(BlocksDataValue.StairsWest);
                case CardinalDirections.South:
                    return new BlockMetaData(BlocksDataValue.StairsSouth);
                default:
                    return new BlockMetaData(BlocksDataValue.StairsNorth);
            }
        }

        /// <summary>
        /// Two boxes: the slab, and the step over the half the stairs climb toward.
        /// </summary>
        public override void AddCollisionBoxesToList(IMap map, int x, int y, int z, AABB entityAABB, List<AABB> collisionList)
        {
            var blockData = map.GetBlockData(x, y, z);
            // A cell whose data is not marked as an obstacle gets no collision at all.
            if (!blockData.IsObstacle)
                return;
            var upsideDown = (blockData.Metadata & BlocksDataValue.StairsTop) != 0;
            // Upside down swaps the halves: the slab fills y+0.5..y+1 and the step y..y+0.5.
            // Otherwise the slab is y..y+0.5 and the step y+0.5..y+1.
            var slabY = upsideDown ? y + 0.5f : y;
            var stepY = upsideDown ? y : y + 0.5f;
            AddBox(entityAABB, collisionList, x, slabY, z, x + 1f, slabY + 0.5f, z + 1f);
            float minX = x, minZ = z, maxX = x + 1f, maxZ = z + 1f;
            // The step covers half the cell: East at x = 10 spans x 10.5..11 and West 10..10.5.
            // South keeps the low z half, and North (also the default) keeps the high z half.
            switch (GetDirection(blockData.Metadata))
            {
                case CardinalDirections.East:
                    minX += 0.5f;
                    break;
                case CardinalDirections.West:
                    maxX -= 0.5f;
                    break;
                case CardinalDirections.South:
                    maxZ -= 0.5f;
                    break;
                default:
                    minZ += 0.5f;
                    break;
            }
            AddBox(entityAABB, collisionList, minX, stepY, minZ, maxX, stepY + 0.5f, maxZ);
        }

        private static void AddBox(AABB entityAABB, List<AABB> collisionList, float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
        {
            // Each box is kept only if it intersects the entity's box, so parts away from the
            // entity add nothing.
            var box = AABB.AABBPool.GetAABB(minX, minY, minZ, maxX, maxY, maxZ);
            if (entityAABB.IntersectWith(box))
                collisionList.Add(box);
        }
    }
}
