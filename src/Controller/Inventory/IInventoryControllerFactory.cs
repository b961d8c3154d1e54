/*
 * Creates either inventory controller kind and returns it only as an IPlayerInventoryController.
 */
namespace Planet.Controller.Inventory {
    public interface IInventoryControllerFactory {
        IPlayerInventoryController CreateCreativeInventoryController();
        IPlayerInventoryController CreateSurvivalInventoryController();
    }
}
