/*
 * Player inventory that adds settable main, armor and hotbar arrays, plus SetHotBarSize, which
 * takes an int size.
 */
using Planet.Model.Map.Item;

namespace Planet.Model.Inventory {
    public interface IInventoryPlayer : IInventory {

        ItemStack[] MainInventory { get; set; }
        ItemStack[] ArmorInventory { get; set; }
        ItemStack[] HotBar { get; set; }
        void SetHotBarSize(int size);
    }
}
