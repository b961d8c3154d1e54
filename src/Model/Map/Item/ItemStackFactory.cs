/*
 * Builds ItemStack instances from numeric item ids by resolving each id through the item set given
 * at construction, passing size and durability through unchanged.
 */
namespace Planet.Model.Map.Item
{
    public class ItemStackFactory : IItemStackFactory
    {
        private readonly IItemSet _itemSet;

        public ItemStackFactory(IItemSet itemSet)
        {
            _itemSet = itemSet;
        }

        public ItemStack CreateItemStack(int itemId, byte stackSize = 1,
                                         int itemDurability = 0)
        {
            return new ItemStack(_itemSet[itemId], stackSize, itemDurability);
        }
    }
}
