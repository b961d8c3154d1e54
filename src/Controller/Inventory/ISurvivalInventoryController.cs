/*
 * Survival-mode inventory controller whose Init can seed the main, armor and hotbar arrays, each
 * of which defaults to null.
 */
using Planet.Model.Map.Item;

namespace Planet.Controller.Inventory {
    public interface ISurvivalInventoryController : IPlayerInventoryController {
        void Init(ItemStack[] inventory = null, ItemStack[] armor = null, ItemStack[] hotbar = null);
    }
}
