/*
 * Fetches sky and environment controllers from the Ninject kernel on request. Each Create call
 * returns whatever the kernel's binding gives for that interface, so whether it is a new instance
 * or a shared one depends on how the binding is scoped.
 */
using Planet.Controller.Environment;
using Planet.Tools;
using Ninject;

namespace Planet.Model.Environment
{
    public class EnvironmentControllersFactory : IEnvironmentControllersFactory
    {
        private readonly IKernel _kernel;

        public EnvironmentControllersFactory(IKernel kernel)
        {
            _kernel = kernel;
        }

        public ICloudsController CreateCloudsController()
        {
            return _kernel.Get<ICloudsController>();
        }

        public ISunController CreateSunController()
        {
            return _kernel.Get<ISunController>();
        }

        public IStarsController CreateStarsController()
        {
            return _kernel.Get<IStarsController>();
        }

        public IMoonController CreateMoonController()
        {
            return _kernel.Get<IMoonController>();
        }

        public ISkyCameraController CreateSkyCameraController()
        {
            return _kernel.Get<ISkyCameraController>();
        }
    }
}
