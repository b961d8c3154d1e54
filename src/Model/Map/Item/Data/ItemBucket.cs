using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Map;

namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// A bucket holding the liquid block liquidBlockId (water 8, lava 10), which using it pours
    /// out; or, with 0, the empty bucket, which scoops up the still liquid it is used on.
    /// </summary>
    public class ItemBucket : Item
    {
        public ItemBucket(int id, int liquidBlockId)
            : base(id)
        {
            BlockId = liquidBlockId;
            MaxStackSize = (byte)(liquidBlockId == 0 ? 16 : 1);
        }

        /// <summary>
        /// The empty bucket removes the still liquid and returns false, as it is not used up.
        /// </summary>
        public override bool Use(ItemStack stack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position,
            IMap map, IBlockDataFactory blockDataFactory, IPlayerController playerController, IBlocksProcessService blocksProcessService,
            IBlockSet blockSet)
        {
            if (BlockId != 0)
                return base.Use(stack, blockInHand, side, hitPosition, position, map, blockDataFactory, playerController, blocksProcessService,
                    blockSet);
            var liquid = map.GetBlockData(position).Id;
            if (liquid == (byte)Planet.Model.Map.BlockType.StationaryWater || liquid == (byte)Planet.Model.Map.BlockType.LavaStationary)
                blocksProcessService.RemoveBlock(position);
            return false;
        }
    }
}
