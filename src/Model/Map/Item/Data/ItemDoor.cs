using System.Linq;
using Planet.Model.Map.Block;

namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// A door item: places the lower half of the door block that BlockSet.BlockToItemMap pairs
    /// with this item; the block adds the upper half.
    /// </summary>
    public class ItemDoor : Item
    {
        public ItemDoor(int id)
            : base(id)
        {
            BlockId = BlockSet.BlockToItemMap.First(pair => pair.Value == id).Key;
            ItemCategory = Enums.ItemCategory.Door;
        }
    }
}
