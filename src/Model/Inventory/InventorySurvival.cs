/*
 * Player inventory with a 36-slot main inventory. The constructor and MaxInventorySize use the
 * same constant, so the base class bounds match the array.
 */
using Planet.Model.Map.Item;

namespace Planet.Model.Inventory
{
    public class InventorySurvival : InventoryPlayer, IInventorySurvival
    {
        private const int MaxSurvivalInventorySize = 36;

        public InventorySurvival()
        {
            MainInventory = new ItemStack[MaxSurvivalInventorySize];
        }

        public override int MaxInventorySize
        {
            get
            {
                return MaxSurvivalInventorySize;
            }
        }
    }
}
