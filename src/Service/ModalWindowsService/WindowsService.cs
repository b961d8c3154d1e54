/*
 * Hands out the dialog, input and message window controllers, creating each through the view
 * controller factory on first access and returning the same instance after that.
 */
using Planet.Controller;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Controller.Shared.Windows.InputWindow;
using Planet.Controller.Shared.Windows.MessageWindow;

namespace Planet.Service.ModalWindowsService
{
    class WindowsService : IWindowsService
    {
        /// <summary>
        /// The only source of the controllers; no window controller is created until its property
        /// is read.
        /// </summary>
        private readonly IViewControllerFactory _viewControllerFactory;
        private IDialogWindowController _dialogWindowController;
        private IInputWindowController _inputWindowController;
        private IMessageWindowController _messageWindowController;

        public WindowsService(IViewControllerFactory viewControllerFactory)
        {
            _viewControllerFactory = viewControllerFactory;
        }

        public IDialogWindowController DialogWindowController
        {
            get {
                // The null-coalescing assignment creates the controller once; if the factory
                // returns null, the next access calls the factory again.
                return _dialogWindowController ?? (_dialogWindowController = _viewControllerFactory.CreateDialogWindowController());
            }
        }

        public IInputWindowController InputWindowController
        {
            get { return _inputWindowController ?? (_inputWindowController = _viewControllerFactory.CreateInputWindowController());
             }
        }

        public IMessageWindowController MessageWindowController

        {
            get {
                return _messageWindowController ?? (_messageWindowController = _viewControllerFactory.CreateMessageWindowController());
             }
        }


    }
}
