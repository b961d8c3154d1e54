using System.Linq;
using Planet.Model.Map.Block;

namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// The bed item; it places the bed block that BlockSet.BlockToItemMap pairs with it, when the
    /// block set has one. One to a stack.
    /// </summary>
    public class ItemBed : Item
    {
        public ItemBed(int id)
            : base(id)
        {
            BlockId = BlockSet.BlockToItemMap.First(pair => pair.Value == id).Key;
            MaxStackSize = 1;
        }
    }
}
