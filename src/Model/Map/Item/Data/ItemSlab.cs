/*
 * Changes how the half-slab item is used: Use first looks at the block that was hit and merges it
 * when it can, and otherwise falls back to the ordinary placement in Item.Use.
 */
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Map;

namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// The item of a half slab. Put on the open half of a slab of the same kind, it turns that
    /// slab into the double slab.
    /// </summary>
    public class ItemSlab : ItemBlock
    {
        /// <summary>
        /// In a slab's metadata, bit 8 marks a slab in the upper half of its cell, and the low
        /// three bits (0..7) hold its kind, the same sub-index the stack keeps as ItemDurability.
        /// </summary>
        private const int UpperHalf = 8;
        private readonly int _doubleSlabId;

        public ItemSlab(int id, int doubleSlabId, IBlockSet blockSet)
            : base(id, blockSet)
        {
            _doubleSlabId = doubleSlabId;
        }

        public override bool Use(ItemStack stack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position,
            IMap map, IBlockDataFactory blockDataFactory, IPlayerController playerController, IBlocksProcessService blocksProcessService,
            IBlockSet blockSet)
        {
            var hit = map.GetBlockData(hitPosition);
            var upper = (hit.Metadata & UpperHalf) != 0;
            // The slabs merge only when the kinds match and the click lands on the open face.
            // Example: metadata 10 is upper (10 & 8) of kind 2 (10 & 7), so a Bottom click with a
            // kind-2 stack merges.
            if (hit.Id == BlockId && (hit.Metadata & 7) == stack.ItemDurability
                && (side == CardinalDirections.Top && !upper || side == CardinalDirections.Bottom && upper))
            {
                // Replaces the hit slab in its own cell, not at position, and drops the upper bit;
                // true lets the caller take one slab.
                blocksProcessService.PutBlock((byte)_doubleSlabId, (byte)(hit.Metadata & 7), hitPosition);
                return true;
            }
            return base.Use(stack, blockInHand, side, hitPosition, position, map, blockDataFactory, playerController, blocksProcessService,
                blockSet);
        }
    }
}
