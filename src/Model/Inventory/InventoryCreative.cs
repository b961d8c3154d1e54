/*
 * Player inventory with a 256-slot main inventory. The constructor allocates the array and the
 * override reports the same constant, so the base class bounds match the array.
 */
using Planet.Model.Map.Item;

namespace Planet.Model.Inventory
{
    public class InventoryCreative : InventoryPlayer, IInventoryCreative
    {
        private const int MaxCreativeInventorySize = 256;

        public InventoryCreative()
        {
            MainInventory = new ItemStack[MaxCreativeInventorySize];
        }

        public override int MaxInventorySize
        {
            get
            {
                return MaxCreativeInventorySize;
            }
        }
    }
}
