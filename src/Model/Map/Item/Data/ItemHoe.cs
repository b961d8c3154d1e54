using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Map;

namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// Tills dirt or grass with open air above into farmland, for one point of wear.
    /// </summary>
    public class ItemHoe : ItemTool
    {
        private const byte GrassId = 2;
        private const byte DirtId = 3;
        private const byte FarmlandId = 60;
        private const byte AirId = 0;

        public ItemHoe(int id, ToolMaterial material)
            : base(id, material)
        {
        }

        /// <summary>
        /// Returns false even when it tills, so the caller does not take the hoe as a placed
        /// block.
        /// </summary>
        public override bool Use(ItemStack stack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position,
            IMap map, IBlockDataFactory blockDataFactory, IPlayerController playerController, IBlocksProcessService blocksProcessService,
            IBlockSet blockSet)
        {
            var ground = map.GetBlockData(hitPosition).Id;
            var above = hitPosition + Vector3i.Up;
            if (side == CardinalDirections.Bottom || ground != GrassId && ground != DirtId || map.GetBlockData(above).Id != AirId)
                return false;
            blocksProcessService.PutBlock(FarmlandId, 0, hitPosition);
            stack.DamageItem(1);
            return false;
        }
    }
}
