/*
 * Resolves input controllers from the Ninject kernel on each call. Whether a call returns a new or
 * shared instance depends on the kernel's binding scope.
 */
using Ninject;
using Planet.Controller.Input;

namespace Planet.Service.UserInput
{
    internal class InputServiceFactory : IInputServiceFactory
    {
        private readonly IKernel _kernel;
        public InputServiceFactory(IKernel kernel)
        {
            _kernel = kernel;
        }

        public ITouchInputController CreateTouchInputService()
        {
            return _kernel.Get<ITouchInputController>();
        }

        public IKeyboardInputService CreateKeyboardInputService()
        {
            return _kernel.Get<IKeyboardInputService>();
        }
    }
}
