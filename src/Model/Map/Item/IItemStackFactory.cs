/*
 * Creates an item stack; the size defaults to one and the durability to zero.
 */
namespace Planet.Model.Map.Item
{
    public interface IItemStackFactory
    {
        ItemStack CreateItemStack(int itemId, byte stackSize = 1, int itemDurability = 0);
    }
}
