/*
 * Creative-mode inventory controller that adds a parameterless Init to the shared contract.
 */
namespace Planet.Controller.Inventory {
    public interface ICreativeInventoryController : IPlayerInventoryController {
        void Init();
    }
}
