/*
 * Hands out each controller and window controller by resolving its interface from the injected
 * Ninject kernel. Every method is a single Get<T> call, so the bindings registered in the kernel
 * decide the concrete class and whether a call yields a new or a shared instance. If an interface
 * has no usable binding, Ninject throws ActivationException at the call.
 */
using Ninject;
using Planet.Controller.Account;
using Planet.Controller.Game.GameMenu;
using Planet.Controller.Game.Windows.MapWindow;
using Planet.Controller.Game.Windows.PlayersList;
using Planet.Controller.MainMenu.Options;
using Planet.Controller.OnlineHelp;
using Planet.Controller.Shared;
using Planet.Controller.Shared.CloseAdsButton;
using Planet.Controller.Shared.Spinner;
using Planet.Controller.Shared.Windows.ChatInputWindow;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Controller.Shared.Windows.InputWindow;
using Planet.Controller.Shared.Windows.MessageWindow;
using Planet.Controller.Shared.Windows.ReportProblemWindow;
using Planet.Controller.Shared.Windows.ScreenshotWindow;
using Planet.Controller.Store;
using Planet.Controller.Store.SkinList;
using Planet.Service.UserInput;
using Planet.Controller.Game.Windows.TeleportToPlayerWindow;

namespace Planet.Controller
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal and other assemblies reach it
    /// only through IViewControllerFactory.
    /// </summary>
    class ViewControllerFactory : IViewControllerFactory
    {
        /// <summary>
        /// The kernel itself is kept, rather than resolved controllers, so every Create call goes
        /// back to the bindings at the moment it is made.
        /// </summary>
        private readonly IKernel _kernel;

        public ViewControllerFactory(IKernel kernel)
        {
            _kernel = kernel;
        }

        /// <summary>
        /// Each Create method resolves on every call, so callers that need one instance must keep
        /// the returned reference themselves.
        /// </summary>
        public IGameMenuController CreateGameMenuController()
        {
            return _kernel.Get<IGameMenuController>();
        }

        public IMainMenuController CreateMainMenuController()
        {
            return _kernel.Get<IMainMenuController>();
        }

        /// <summary>
        /// Despite the controller-style name, this returns the user input service interface.
        /// </summary>
        public IUserInputService CreateTouchInputController()
        {
            return _kernel.Get<IUserInputService>();
        }

        /// <summary>
        /// The method says MapView, but it resolves the map window controller interface.
        /// </summary>
        public IMapWindowController CreateMapViewController()
        {
            return _kernel.Get<IMapWindowController>();
        }

        /// <summary>
        /// Likewise resolves the players list window controller interface.
        /// </summary>
        public IPlayersListWindowController CreatePlayersListViewController()
        {
            return _kernel.Get<IPlayersListWindowController>();
        }

        public IDialogWindowController CreateDialogWindowController()
        {
            return _kernel.Get<IDialogWindowController>();
        }

        public IInputWindowController CreateInputWindowController()
        {
            return _kernel.Get<IInputWindowController>();
        }

        public IChatInputWindowController CreateChatInputWindowController()
        {
            return _kernel.Get<IChatInputWindowController>();
        }

        public IScreenshotWindowController CreateScreenshotWindowController()
        {
            return _kernel.Get<IScreenshotWindowController>();
        }

        public IReportProblemWindowController CreateReportProblemWindowController()
        {
            return _kernel.Get<IReportProblemWindowController>();
        }

        public IStoreController CreateStoreController()
        {
            return _kernel.Get<IStoreController>();
        }

        public IAccountController CreateAccountController()
        {
            return _kernel.Get<IAccountController>();
        }

        /// <summary>
        /// The spinner controller is resolved through the same kernel as the window controllers.
        /// </summary>
        public ISpinnerController CreateSpinnerController()
        {
            return _kernel.Get<ISpinnerController>();
        }

        public IMessageWindowController CreateMessageWindowController()
        {
            return _kernel.Get<IMessageWindowController>();
        }

        public IOptionsController CreateOptionsController()
        {
            return _kernel.Get<IOptionsController>();
        }

        public IOnlineHelpController CreateOnlineHelpController()
        {
            return _kernel.Get<IOnlineHelpController>();
        }

        public ISkinListController CreateSkinListController()
        {
            return _kernel.Get<ISkinListController>();
        }

        public ITeleportToPlayerWindowController CreateTeleportToPlayerWindowController()
        {
            return _kernel.Get<ITeleportToPlayerWindowController>();
        }

        /// <summary>
        /// The close-ads button controller comes from the Shared namespace, like the spinner.
        /// </summary>
        public ICloseAdsButtonController CreateCloseAdsButtonController()
        {
            return _kernel.Get<ICloseAdsButtonController>();
        }
    }
}
