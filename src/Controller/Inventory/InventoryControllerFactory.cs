/*
 * Resolves the creative or the survival inventory controller from the Ninject kernel on request;
 * both are returned as IPlayerInventoryController, and whether a call yields a new instance
 * depends on the kernel's bindings.
 */
using Ninject;

namespace Planet.Controller.Inventory
{
    public class InventoryControllerFactory : IInventoryControllerFactory
    {
        private readonly IKernel _kernel;

        public InventoryControllerFactory(IKernel kernel)
        {
            _kernel = kernel;
        }

        public IPlayerInventoryController CreateCreativeInventoryController()
        {
            return _kernel.Get<ICreativeInventoryController>();
        }

        public IPlayerInventoryController CreateSurvivalInventoryController()
        {
			return _kernel.Get<ISurvivalInventoryController>();
        }
    }
}
