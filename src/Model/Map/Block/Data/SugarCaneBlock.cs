/*
 * Sugar cane drawn as a cross. Placement needs ground or sand material, or another cane, directly
 * under the target cell. A neighbour change breaks the block above a cell that has become empty.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Grows on ground, sand or another cane, and breaks when the block below goes.
    /// </summary>
    public class SugarCaneBlock : CrossBlock
    {
        public SugarCaneBlock(byte id)
            : base(id, BlockMaterial.Plants)
        {
        }

        public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
        {
            var groundPos = hitPosition + side + Vector3i.Down;
            var ground = map.GetBlock(groundPos.X, groundPos.Y, groundPos.Z);
            return ground != null
                   && (ground.Id == Id || ground.Material == BlockMaterial.Ground || ground.Material == BlockMaterial.Sand)
                   && base.CanBePlaced(map, side, hitPosition);
        }

        public override void OnNeighborBlockChange(IBlocksProcessService blockProcessService, IMap map, Vector3i position, Vector3i direction)
        {
            // position is the changed cell and direction leads from it to this cane, so only an
            // emptied cell directly below breaks the cane.
            if (direction == Vector3i.Up && map.GetBlock(position.X, position.Y, position.Z) == null)
                BreakBlock(map, blockProcessService, position + Vector3i.Up);
        }
    }
}
