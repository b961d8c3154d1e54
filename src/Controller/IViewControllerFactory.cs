/*
 * Factory contract that creates the game's view controllers, from the game menu, main menu and HUD
 * windows to dialogs, options, help, skins, store, spinner and the close-ads button. Each method
 * returns its controller only through an interface, so callers depend on these contracts and not
 * on concrete classes. One creator returns a user input service instead of a view controller.
 */
using Planet.Controller.Account;
using Planet.Controller.Game;
using Planet.Controller.Game.GameMenu;
using Planet.Controller.Game.HUD;
using Planet.Controller.Game.Windows.MapWindow;
using Planet.Controller.Game.Windows.PlayersList;
using Planet.Controller.Game.Windows.TeleportToPlayerWindow;
using Planet.Controller.MainMenu.Options;
using Planet.Controller.OnlineHelp;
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

namespace Planet.Controller
{
	public interface IViewControllerFactory
	{
		IGameMenuController CreateGameMenuController();

		IMainMenuController CreateMainMenuController();

		/// <summary>
		/// Named for touch input, but typed as the general IUserInputService.
		/// </summary>
		IUserInputService CreateTouchInputController();

		/// <summary>
		/// Returns the map window controller, although the method name says View.
		/// </summary>
		IMapWindowController CreateMapViewController();

		/// <summary>
		/// Returns the players list window controller, although the method name says View.
		/// </summary>
		IPlayersListWindowController CreatePlayersListViewController();

		IDialogWindowController CreateDialogWindowController();

		IInputWindowController CreateInputWindowController();

		IMessageWindowController CreateMessageWindowController();

		IOptionsController CreateOptionsController();

		IOnlineHelpController CreateOnlineHelpController();

		ISkinListController CreateSkinListController();

		ITeleportToPlayerWindowController CreateTeleportToPlayerWindowController();

		IChatInputWindowController CreateChatInputWindowController();

		ISpinnerController CreateSpinnerController();

		IScreenshotWindowController CreateScreenshotWindowController();

		IReportProblemWindowController CreateReportProblemWindowController();

		IStoreController CreateStoreController();

		ICloseAdsButtonController CreateCloseAdsButtonController();
	}
}
