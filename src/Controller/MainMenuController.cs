using System;
using System.Collections.Generic;
using Planet.Controller.Game;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Enums.View.Store;
using Planet.Service.CrashWatcher;
using Planet.Service.Facebook;
using Planet.Service.Localization;
using Planet.Service.ModalWindowsService;
using Planet.Service.Options;
using Planet.View;
using Planet.View.MainMenu.MainMenuView;
using protocol;
using Uniject;

namespace Planet.Controller
{
    /// <summary>
    /// The main menu over the shared background. The game process is reached through a factory:
    /// it depends on this controller itself (so does the account controller, which hears the
    /// menu's events instead).
    /// </summary>
    public class MainMenuController : InteractableBaseViewController, IMainMenuController
    {
        private readonly IMainMenuView _view;
        private readonly IBackgroundView _backgroundView;
        private readonly IViewControllerFactory _viewControllerFactory;
        private readonly IWindowsService _windowsService;
        private readonly IFactory<IGameProcessController> _gameProcessControllerFactory;
        private readonly IOptionsService _optionsService;
        private readonly ILocalizationService _localizationService;
        private readonly IFacebookService _facebookService;
        private readonly ICrashWatcherService _crashWatcherService;

        public MainMenuController(IMainMenuView view, IViewStack viewStack, IBackgroundView backgroundView,
            IViewControllerFactory viewControllerFactory, IWindowsService windowsService,
            IFactory<IGameProcessController> gameProcessControllerFactory, IOptionsService optionsService,
            ILocalizationService localizationService, IFacebookService facebookService, ICrashWatcherService crashWatcherService)
            : base(view, viewStack)
        {
            _view = view;
            _backgroundView = backgroundView;
            _viewControllerFactory = viewControllerFactory;
            _windowsService = windowsService;
            _gameProcessControllerFactory = gameProcessControllerFactory;
            _optionsService = optionsService;
            _localizationService = localizationService;
            _facebookService = facebookService;
            _crashWatcherService = crashWatcherService;

            _view.ButtonClicked += ViewOnButtonClicked;
            _view.LocalizationChanged += ViewOnLocalizationChanged;
        }

        public event Action EscapePressed;
        public event Action LogoutPressed;
        public event Action ShowedViewForcibly;
        public event Action LoginAsFacebookPerform;
        public event Action ReloginWithFacebookPerform;

        public override IView View
        {
            get { return _view; }
        }

        /// <summary>
        /// Shows the background, dimmed when state is true (behind the account screen).
        /// </summary>
        public void ShowBackground(bool state = false)
        {
            _backgroundView.Show();
            _backgroundView.SetFadeSpriteState(state);
        }

        /// <summary>
        /// Shows the menu whatever is open; the game process hears ShowedViewForcibly and leaves
        /// the map.
        /// </summary>
        public void ShowViewForcibly()
        {
            ShowView();
            var handler = ShowedViewForcibly;
            if (handler != null) handler();
        }

        /// <summary>
        /// Takes the player back to the map the server still has them on.
        /// </summary>
        public void ForceJoinMap(pPlayerInfo mapPosition, List<pChunkPosition> pChunkPositions, long tick)
        {
            _backgroundView.Close();
            _gameProcessControllerFactory.Create().RejoinMap(mapPosition.position, pChunkPositions, tick);
        }

        /// <summary>
        /// Refreshes the greeting, and after enough games asks once more for a rating.
        /// </summary>
        public override void ShowView(bool back)
        {
            ShowBackground();
            _view.UpdateInfo();
            base.ShowView(back);
            var options = _optionsService.Options;
            if (!back && !options.IsRated && !_crashWatcherService.DontShowRateUs && options.GamesStarted >= options.RateUsPeriod)
            {
                ShowRateUsDialog();
            }
        }

        protected override void OnEscapePressed()
        {
            var handler = EscapePressed;
            if (handler != null) handler();
        }

        private void ViewOnButtonClicked(MainMenuButtonType buttonType)
        {
            switch (buttonType)
            {
                case MainMenuButtonType.Play:
                    _optionsService.SetGamesStarted(_optionsService.Options.GamesStarted + 1);
                    _backgroundView.Close();
                    _gameProcessControllerFactory.Create().JoinMap();
                    break;
                case MainMenuButtonType.Options:
                    _viewControllerFactory.CreateOptionsController().Show(false);
                    break;
                case MainMenuButtonType.Help:
                    _viewControllerFactory.CreateOnlineHelpController().ShowView();
                    break;
                case MainMenuButtonType.Skin:
                    _viewControllerFactory.CreateSkinListController().Show();
                    break;
                case MainMenuButtonType.Store:
                    _viewControllerFactory.CreateStoreController().Show(StoreType.Purchase);
                    break;
                case MainMenuButtonType.LogOut:
                    OnLogoutPressed();
                    break;
                case MainMenuButtonType.RateUs:
                    ShowRateUsDialog();
                    break;
                case MainMenuButtonType.Invite:
                    Invite();
                    break;
                case MainMenuButtonType.More:
                case MainMenuButtonType.Videos:
                    OpenLink(buttonType.ToString());
                    break;
            }
        }

        private void ViewOnLocalizationChanged(string language)
        {
            _localizationService.ChangeLocalization(language);
            _view.UpdateInfo();
        }

        /// <summary>
        /// Invitations go out through Facebook; a player not signed in with it is offered the
        /// switch first (a relogin when Facebook is already signed in under the guest session).
        /// </summary>
        private void Invite()
        {
            if (_optionsService.Options.LastSessionType == SessionType.Facebook && _facebookService.IsLoggedIn)
            {
                _facebookService.InviteFriends();
                return;
            }
            _windowsService.DialogWindowController.Closed += InviteDialogOnClosed;
            _windowsService.DialogWindowController.ShowInviteFriendsWithoutFacebookDialog();
        }

        private void InviteDialogOnClosed(WindowButtonType windowButtonType)
        {
            if (windowButtonType != WindowButtonType.Positive)
            {
                return;
            }
            if (_facebookService.IsLoggedIn)
            {
                Raise(ReloginWithFacebookPerform);
            }
            else
            {
                Raise(LoginAsFacebookPerform);
                OnLogoutPressed();
            }
        }

        private void ShowRateUsDialog()
        {
            _windowsService.DialogWindowController.Closed += RateUsDialogOnClosed;
            _windowsService.DialogWindowController.ShowRateUsDialog();
        }

        /// <summary>
        /// A rating stops the prompts; "later" starts a new count of games.
        /// </summary>
        private void RateUsDialogOnClosed(WindowButtonType windowButtonType)
        {
            if (windowButtonType == WindowButtonType.Positive)
            {
                _optionsService.SetIsRated(true);
                OpenLink("Rate");
            }
            else
            {
                _optionsService.SetRateUsPeriod(OptionsService.NextTimeRateUsPeriod);
            }
            _optionsService.SetGamesStarted(0);
        }

        private void OnLogoutPressed()
        {
            Raise(LogoutPressed);
        }

        /// <summary>
        /// The addresses are read from the main menu sheet under the button's name with "Url"
        /// appended.
        /// </summary>
        private static void OpenLink(string name)
        {
            UnityEngine.Application.OpenURL(LangResources.Get(name + "Url", Constants.SheetNames.MainMenu));
        }

        private static void Raise(Action handler)
        {
            if (handler != null) handler();
        }
    }
}
