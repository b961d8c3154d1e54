/*
 * Indexed inventory with a maximum size, a per-stack limit, the full Contents array, and ClearAll.
 */
using Planet.Model.Map.Item;

namespace Planet.Model.Inventory {
    public interface IInventory {

        int MaxInventorySize { get; }
        ItemStack this[int index] { get; set; }

        int InventoryStackLimit { get; }

        void ClearAll();
        ItemStack[] Contents { get; }

    }
}
