/*
 * Runs the player's sign-in lifecycle: picking guest or Facebook login from the stored last
 * session type, registering guests, restoring a session after reconnect, and logging out. The
 * constructor subscribes to server replies on the process event service, and requests go out
 * through the process action service, so each request and its answer live in separate handlers.
 * Stored credentials sit in the options service and the live session in the account object.
 * Facebook outcome handlers are attached just before each Facebook login and detached by whichever
 * outcome runs. Error dialogs route their close to DialogWindowControllerOnClosed, which retries,
 * quits or does nothing.
 */
using System;
using System.Collections.Generic;
using Planet.Controller.Network;
using Planet.Controller.Shared.Spinner;
using Planet.Controller.Store.SkinList;
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Enums.View;
using Planet.Model.Options;
using Planet.Service.Facebook;
using Planet.Service.ModalWindowsService;
using Planet.Service.Network;
using Planet.Service.Options;
using Planet.Service.Store;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View;
using Planet.View.AccountView;
using Tools;
using UnityEngine;
using Uniject;
using protocol;

namespace Planet.Controller.Account
{
    /// <summary>
    /// Контроллер аккаунта игрока
    /// </summary>
    public class AccountController : InteractableBaseViewController, IAccountController
    {
        /// <summary>
        /// In-memory session (player id, session secret, name); most failure paths call
        /// ClearSession on it before anything else.
        /// </summary>
        private readonly IAccount _account;
        private readonly IAccountView _accountView;
        private readonly ISpinnerController _spinnerController;
        private readonly IDelayedStartLauncher _delayedStartLauncher;
        private readonly IFactory<IStoreService> _storeServiceFactory;
        private readonly IFacebookService _facebookService;
        private readonly IMainMenuController _mainMenuController;
        private readonly IModalViewStack _modalViewStack;
        /// <summary>
        /// Holds the persisted login data: last session type, auth id and key, Facebook id and
        /// nickname, which Login() and IsGuestRegisterDataEmpty read back.
        /// </summary>
        private readonly IOptionsService _optionsService;
        private readonly IProcessActionService _processActionService;
        private readonly IProcessEventService _processEventService;
        private readonly ISetupProtocolSettings _setupProtocolSettings;
        private readonly IThreadController _threadController;
        private readonly IViewControllerFactory _viewControllerFactory;
        private readonly IViewStack _viewStack;
        private readonly IWindowsService _windowsService;

        /// <summary>
        /// Set when the main menu asks to log in with Facebook; while true, Login() returns after
        /// showing the spinner, and the next logout success starts the Facebook login and clears
        /// it. Connection, login and restore success also clear it.
        /// </summary>
        private bool _autoLoginWithFacebook;
        /// <summary>
        /// Starts true and is set by the account view button or a Facebook path;
        /// DialogWindowControllerOnClosed uses it to decide whether to log out of Facebook.
        /// </summary>
        private bool _isGuest = true;
        private IStoreService _storeService;
        /// <summary>
        /// Set by OnFacebookLoginSucceeded during a guest session; it makes the main-menu relogin
        /// request log out, and the following logout success send a Facebook register instead of
        /// showing the account view.
        /// </summary>
        private bool _reloginWithFacebook;
        private ISkinListController _skinListController;
        /// <summary>
        /// Set when registration fails with NICKNAME_ALREADY_IN_USE; the next login success opens
        /// the skin list and ShowSkinList clears it again.
        /// </summary>
        private bool _showSkinList;

        public AccountController(
            IAccountView accountView, 
            IViewStack viewStack,
            IModalViewStack modalViewStack,
            IProcessActionService processActionService, 
            IProcessEventService processEventService,
            IConnectionService connectionService,
            IOptionsService optionsService,
            IAccount account,
            ISpinnerController spinnerController,
            IViewControllerFactory viewControllerFactory,
            ISetupProtocolSettings setupProtocolSettings,
            IWindowsService windowsService,
            IThreadController threadController,
            IFacebookService facebookService,
            IDelayedStartLauncher delayedStartLauncher,
            IFactory<IStoreService> storeServiceFactory)
            : base(accountView, viewStack)
        {
            _accountView = accountView;
            _viewStack = viewStack;

            // The main menu controller is created here, and its logout and Facebook events are
            // hooked further down.
            _mainMenuController = viewControllerFactory.CreateMainMenuController();

            _processActionService = processActionService;
            // A reported game state problem drops both the live session and the stored
            // credentials.
            _processActionService.RequiredGameStateProblem += ProcessActionServiceOnRequiredGameStateProblem;
            
            _optionsService = optionsService;
            _account = account;
            _spinnerController = spinnerController;
            _viewControllerFactory = viewControllerFactory;
            _windowsService = windowsService;
            _threadController = threadController;
            _facebookService = facebookService;
            _delayedStartLauncher = delayedStartLauncher;
            _storeServiceFactory = storeServiceFactory;
            _modalViewStack = modalViewStack;
            _setupProtocolSettings = setupProtocolSettings;

            _processEventService = processEventService;

            processEventService.LoginSucceeded += ProcessEventServiceOnLoginSucceeded;
            processEventService.LoginFailed += ProcessEventServiceOnLoginFailed;
            processEventService.LogoutSucceeded += ProcessEventServiceOnLogoutSucceeded;

            processEventService.RegisterSucceeded += ProcessEventServiceOnRegisterSucceeded;
            processEventService.BonusGrantedEvent += ProcessEventServiceOnBonusGrantedEvent;
            processEventService.RegisterFailed += ProcessEventServiceOnRegisterFailed;
            processEventService.RemoteLogout += ProcessEventServiceOnRemoteLogout;

            processEventService.UserAccountUpdated += ProcessEventServiceOnUserAccountUpdated;
            
            processEventService.RestoreSessionSucceeded += ProcessEventServiceOnRestoreSessionSucceeded;
            processEventService.RestoreSessionFailed += ProcessEventServiceOnRestoreSessionFailed;
            
            _mainMenuController.LogoutPressed += OnLogoutPressed;
            _accountView.ButtonClicked += AccountViewOnButtonClicked;

            connectionService.ConnectingInterrupted += ConnectionServiceOnConnectingInterrupted;
            _processEventService.ChangeNicknameSucceeded += ProcessEventServiceOnChangeNicknameSucceeded;

            _mainMenuController.LoginAsFacebookPerform += MainMenuControllerOnLoginAsFacebookPerform;
            _mainMenuController.ReloginWithFacebookPerform += MainMenuControllerOnReloginWithFacebookPerform;
        }

        public event Action EscapePressed;
        /// <summary>
        /// Raised through OnRemoteLogout before the session is cleared when the server forces a
        /// logout.
        /// </summary>
        public event Action RemoteLogout;

        /// <summary>
        /// Raised when the player picks the negative button on an error dialog.
        /// </summary>
        public event Action QuitGame;

        /// <summary>
        /// Subscribers are notified first, then the session is cleared, then spinner and dialog
        /// work runs on the main thread. Only DOUBLE_LOGIN also wipes stored credentials, so the
        /// next Login() finds SessionType.None and shows the account view. Every branch ends in
        /// DialogWindowControllerOnClosed.
        /// </summary>
        void ProcessEventServiceOnRemoteLogout(pRemoteLogoutReason reason)
        {
            OnRemoteLogout();

            _account.ClearSession();

            _threadController.AddTaskToMainThread(delegate
                {
                    _spinnerController.Close();
                    switch (reason)
                    {
                        case pRemoteLogoutReason.DOUBLE_LOGIN:
                            ResetSessionInfo();
                            _windowsService.DialogWindowController.ShowDoubleLoginErrorDialog();
                            break;
                        case pRemoteLogoutReason.DEVICE_BANNED:
                            _windowsService.DialogWindowController.ShowDeviceBannedErrorDialog();
                            break;
                        case pRemoteLogoutReason.USER_REMOVED:
                            _windowsService.DialogWindowController.ShowUserRemovedErrorDialog();
                            break;
                        // Unrecognised reasons show a generic server error and are logged and
                        // reported with the reason text.
                        default:
                            _windowsService.DialogWindowController.ShowInternalServerErrorDialog();
                            Logger.LogError(Logger.LogComponents.Network, "Uncaught error: " + reason);
                            ProblemReportSender.SendReportAProblem(String.Format("RemoteLogout: {0}", reason));
                            break;
                    }
                    // Attached after the dialog is shown; the handler detaches itself when it
                    // runs.
                    _windowsService.DialogWindowController.Closed += DialogWindowControllerOnClosed;
                });
        }

        /// <summary>
        /// One-shot: attached only by restore success when the server says the player was on a map.
        /// It removes itself and passes the rejoin data to the main menu to enter the map.
        /// </summary>
        void ProcessEventServiceOnMapRejoined(pPlayerInfo pPlayerInfo, List<pChunkPosition> pChunkPositions, long tick)
        {
            _processEventService.MapRejoined -= ProcessEventServiceOnMapRejoined;
            _mainMenuController.ForceJoinMap(pPlayerInfo, pChunkPositions, tick);
        }

        #region Implementation of IViewController

        public override IView View
        {
            get { return _accountView; }
        }
        public void Login(bool isGuestAutoLogin = false)
        {
           // The spinner stays up until a reply handler or ShowView closes it; with
           // _autoLoginWithFacebook set, the logout success handler carries on the flow instead.
           _spinnerController.Show(WaitingType.None);
            if (_autoLoginWithFacebook) return;
            switch (_optionsService.Options.LastSessionType)
	        {
		        case SessionType.Facebook:
                    _isGuest = false;
                    _facebookService.FacebookLoginSucceeded += FacebookServiceOnFacebookLoginSucceeded;
                    _facebookService.FacebookLoginFailed += FacebookServiceOnFacebookLoginFailed;
                    _facebookService.FacebookAlreadyLogin += FacebookServiceOnFacebookAlreadyLogin;
                    _facebookService.Login();
			        break;
		        case SessionType.Guest:
                    // Guest credentials are used automatically only on request; otherwise the
                    // player chooses on the account view.
                    if (isGuestAutoLogin)
                    {
                        Login(SessionType.Guest);
                    }
                    else
                    {
                        ShowView();
                    }
			        break;
		        case SessionType.None:
                    ShowView();
			        break;
	        }
        }

        /// <summary>
        /// Called after the connection is up: both Facebook flags are reset, then a live session is
        /// restored with its id and secret, or else Login() runs with isGuestAutoLogin false, so a
        /// stored guest sees the account view rather than logging in.
        /// </summary>
        public void ProcessConnectionSuccessful()
        {
            _reloginWithFacebook = false;
            _autoLoginWithFacebook = false;
            if (_account.IsLoggedIn)
            {
                RestoreSession();
            }
            else
            {
                Login();
            }
        }

        /// <summary>
        /// Показать вью.
        /// </summary>
        /// <param name="back">Показать вью назад или нет в случае, если до этого было запущено другое представление.</param>
        public override void ShowView(bool back)
        {
            // Entering the Account state and closing the spinner here is what ends every Login()
            // path that reaches the account view.
            _processActionService.SetGameState(GameState.Account);

            _spinnerController.Close();
            _mainMenuController.ShowBackground(true);
            // From here on, server notification messages are shown as message windows.
            _processEventService.NotificationMessage += ProcessEventServiceOnNotificationMessage;

            base.ShowView(back);
        }

        #endregion

        private void ConnectionServiceOnConnectingInterrupted(bool shouldReconnect)
        {
            // An interrupt that will reconnect keeps the live session so
            // ProcessConnectionSuccessful can restore it; otherwise it is dropped.
            if (!shouldReconnect)
            {
                _account.ClearSession();
            }
        }

        #region Facebook

        /// <summary>
        /// Facebook was already signed in, so registration is skipped and the stored Facebook
        /// credentials are used to log in directly; all three outcome handlers are then detached.
        /// </summary>
        void FacebookServiceOnFacebookAlreadyLogin()
        {
            Login(SessionType.Facebook);
            _facebookService.FacebookLoginSucceeded -= FacebookServiceOnFacebookLoginSucceeded;
            _facebookService.FacebookLoginFailed -= FacebookServiceOnFacebookLoginFailed;
            _facebookService.FacebookAlreadyLogin -= FacebookServiceOnFacebookAlreadyLogin;
        }
        void FacebookServiceOnFacebookLoginFailed()
        {
            // Wiping stored credentials sets the session type to None before the account view
            // opens, so a later Login() will not retry Facebook.
            ResetSessionInfo();
            ShowView();
            _facebookService.FacebookLoginSucceeded -= FacebookServiceOnFacebookLoginSucceeded;
            _facebookService.FacebookLoginFailed -= FacebookServiceOnFacebookLoginFailed;
            _facebookService.FacebookAlreadyLogin -= FacebookServiceOnFacebookAlreadyLogin;
        }
        /// <summary>
        /// Sends a Facebook register with the Facebook user id, stored Facebook name, access token
        /// and device identifier; the server answers with RegisterSucceeded, whose credentials
        /// drive the actual login. Logout success also calls this directly during a relogin.
        /// </summary>
        void FacebookServiceOnFacebookLoginSucceeded()
        {
            _processActionService.FacebookRegisterAction(FB.UserId, _optionsService.Options.FacebookName,
                FB.AccessToken, 
                _optionsService.Options.UniqueIdentifier);
            _facebookService.FacebookLoginSucceeded -= FacebookServiceOnFacebookLoginSucceeded;
            _facebookService.FacebookLoginFailed -= FacebookServiceOnFacebookLoginFailed;
            _facebookService.FacebookAlreadyLogin -= FacebookServiceOnFacebookAlreadyLogin;
        }

        #endregion

        private void Login(SessionType sessionType)
        {
            // The session type is persisted before the request so that Login() takes the same path
            // on the next connection.
            _optionsService.SetLastSessionType(sessionType);
            _processActionService.LoginAction(sessionType);
        }

        private void MainMenuControllerOnLoginAsFacebookPerform()
        {
            // Only records the wish; the Facebook login itself starts in the logout success
            // handler.
            _autoLoginWithFacebook = true;
        }
        private void MainMenuControllerOnReloginWithFacebookPerform()
        {
            // Acts only after a Facebook sign-in happened during a guest session; the logout it
            // starts leads to ProcessEventServiceOnLogoutSucceeded, which then registers through
            // Facebook.
            if (_reloginWithFacebook)
            {
                OnLogoutPressed();
            }
        }

        private void ProcessEventServiceOnBonusGrantedEvent(pBonusGrantedEvent bonusGrantedEvent)
        {
            // Each known bonus shows a message only when the player is not on a map; types not
            // listed are ignored.
            switch (bonusGrantedEvent.type)
            {
                case pBonusType.REGULAR:
                    if (!_processActionService.CheckState(GameState.OnMap))
                    {
                        _windowsService.MessageWindowController.ShowRegularBonusMessage(bonusGrantedEvent.amount);
                    }
                    // For the regular bonus the pending local notification is cancelled and a new
                    // one is scheduled for BonusTimeLeft.
                    NotificationService.CancelNotification();
                    NotificationService.SendNotification(_account.BonusTimeLeft, LangResources.Messages.RegularBonus, true, true, true);

                    break;
                case pBonusType.SUGGESTED_USER_FRIEND:
                    if (!_processActionService.CheckState(GameState.OnMap))
                    {
                        _windowsService.MessageWindowController.ShowFriendSuggestionBonusMessage(bonusGrantedEvent.amount);
                    }
                    break;
                case pBonusType.FB_REGISTRATION:
                    if (!_processActionService.CheckState(GameState.OnMap))
                    {
                        _windowsService.MessageWindowController.ShowFacebookRegistrationBonusMessage(bonusGrantedEvent.amount);
                    }
                    break;
            }
        }

        protected override void OnEscapePressed()
        {
            if (EscapePressed != null)
            {
                EscapePressed();
            }
        }

        /// <summary>
        /// The stored login is cleared right away through LogOut; the server's answer arrives in
        /// ProcessEventServiceOnLogoutSucceeded.
        /// </summary>
        private void OnLogoutPressed()
        {
            _spinnerController.Show(WaitingType.None);
            _processActionService.LogoutAction();
            _optionsService.LogOut();
        }

        public ISkinListController SkinListController
        {
            // Created on first access and reused afterwards.
            get { return _skinListController ?? (_skinListController = _viewControllerFactory.CreateSkinListController()); }
        }

        private void ProcessActionServiceOnRequiredGameStateProblem()
        {
            _account.ClearSession();
            ResetSessionInfo();
        }

        private void ProcessEventServiceOnChangeNicknameSucceeded(string playerName)
        {
            _account.PlayerName = playerName;
        }

        /// <summary>
        /// Returns to the Account state, detaches the guest-session Facebook watchers and clears
        /// the session. In a relogin the Facebook register is sent and the method returns with
        /// Facebook still signed in. Otherwise Facebook is logged out if signed in, then either
        /// stored data is wiped and the account view shown, or, with _autoLoginWithFacebook set, a
        /// Facebook login starts and the flag is cleared.
        /// </summary>
        private void ProcessEventServiceOnLogoutSucceeded()
        {
            _processActionService.SetGameState(GameState.Account);
            // These two were attached by login success for guest sessions.
            _facebookService.FacebookLoginSucceeded -= OnFacebookLoginSucceeded;
            _facebookService.FacebookAlreadyLogin -= OnFacebookLoginSucceeded;
            _account.ClearSession();
            if (!_reloginWithFacebook && _facebookService.IsLoggedIn)
            {
                _facebookService.Logout();
            }
            else if (_reloginWithFacebook)
            {
                FacebookServiceOnFacebookLoginSucceeded();
                return;
            }

            if (_autoLoginWithFacebook == false)
            {
                ResetSessionInfo();
                ShowView();
            }
            else
            {
                _isGuest = false;
                _facebookService.FacebookLoginSucceeded += FacebookServiceOnFacebookLoginSucceeded;
                _facebookService.FacebookLoginFailed += FacebookServiceOnFacebookLoginFailed;
                _facebookService.FacebookAlreadyLogin += FacebookServiceOnFacebookAlreadyLogin;
                _facebookService.Login();
                _autoLoginWithFacebook = false;
            }
        }

        private void ProcessEventServiceOnNotificationMessage(string message)
        {
            _windowsService.MessageWindowController.ShowServerMessage(message);
        }

        /// <summary>
        /// The session is dropped and Login(true) runs, so a stored guest logs in again
        /// automatically; the screen sleep timeout goes back to the system setting.
        /// </summary>
        private void ProcessEventServiceOnRestoreSessionFailed(ActionError actionError)
        {
            _account.ClearSession();
            _processActionService.SetGameState(GameState.Account);
            Login(true);
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }

        /// <summary>
        /// Id -1 and an empty key are exactly what IsGuestRegisterDataEmpty treats as missing, so
        /// the next guest click registers anew; session type None makes Login() show the account
        /// view.
        /// </summary>
        private void ResetSessionInfo()
        {
            _optionsService.SetUserAuthId(-1);
            _optionsService.SetUserAuthKey(string.Empty);
            _optionsService.SetFacebookId(string.Empty);
            _optionsService.SetLastSessionType(SessionType.None);
        }

        /// <summary>
        /// The reply arrives as RestoreSessionSucceeded or RestoreSessionFailed.
        /// </summary>
        private void RestoreSession()
        {
            _spinnerController.Show(WaitingType.None);
            _processActionService.RestoreSessionAction(_account.PlayerId, _account.SessionSecret);
        }

        #region Register

        /// <summary>
        /// One-shot close handler for nickname error messages: it detaches itself and reopens the
        /// nickname input.
        /// </summary>
        private void ReturnToUsernameInputWindow()
        {
            _windowsService.MessageWindowController.Closed -= ReturnToUsernameInputWindow;
            ShowUsernameInputWindow();
        }
        
        private void ShowSkinList()
        {
            // Cleared first so the skin list opens only once for each time the flag is set.
            _showSkinList = false;
            SkinListController.Show(false);
        }

        private void UpdateUserInfo(pUserAccountInfo userAccountInfo)
        {
            _optionsService.UpdateUserInfo(userAccountInfo);
        }

        /// <summary>
        /// True when either stored value matches what ResetSessionInfo writes; after a reset the id
        /// is -1, so this is true even though the key check alone would already be enough.
        /// </summary>
        private bool IsGuestRegisterDataEmpty
        {
            get
            {
                if (_optionsService.Options.UserAuthKey.Equals(string.Empty) || _optionsService.Options.UserAuthId == -1)
                {
                    return true;
                }
                return false;
            }
        }

        private IStoreService StoreService
        {
            get
            {
                // Created on first use by the login or restore success handlers.
                return _storeService ?? (_storeService = _storeServiceFactory.Create());
            }
        }

        /// <summary>
        /// Any button other than Guest is treated as the Facebook button. A guest with no stored
        /// credentials registers with the device identifier and an empty name; otherwise
        /// Login(true) logs in from the stored session type. Facebook login is started 20 ms later
        /// on the main thread through the delayed launcher.
        /// </summary>
        private void AccountViewOnButtonClicked(AccountButtonType buttonType)
        {
            _isGuest = buttonType == AccountButtonType.Guest;
            _spinnerController.Show(WaitingType.None);
            if (_isGuest)
            {
                if (IsGuestRegisterDataEmpty)
                {
                    _processActionService.GuestRegisterAction(_optionsService.Options.UniqueIdentifier, string.Empty);
                }
                else
                {
                    Login(true);
                }
            }
            else
            {
                _delayedStartLauncher.PerformAction(delegate
	                {
                        _facebookService.FacebookLoginSucceeded += FacebookServiceOnFacebookLoginSucceeded;
                        _facebookService.FacebookLoginFailed += FacebookServiceOnFacebookLoginFailed;
                        _facebookService.FacebookAlreadyLogin += FacebookServiceOnFacebookAlreadyLogin;
                        _facebookService.Login();
	                }, 20);
            }
        }

        /// <summary>
        /// Shared close handler for error dialogs: a non-guest is logged out of Facebook, the
        /// handler detaches itself, Positive retries Login(), Negative raises QuitGame and Neutral
        /// does nothing; any other value throws.
        /// </summary>
        private void DialogWindowControllerOnClosed(WindowButtonType windowButtonType)
        {
            if (!_isGuest)
            {
                _facebookService.Logout();
            }
            _windowsService.DialogWindowController.Closed -= DialogWindowControllerOnClosed;
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    Login();
                    break;
                case WindowButtonType.Negative:
                    OnQuitGame();
                    break;
                case WindowButtonType.Neutral:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("windowButtonType");
            }
        }

        /// <summary>
        /// Attached by login success only for guest sessions; a Facebook sign-in then marks that
        /// the next relogin request should switch the account to Facebook.
        /// </summary>
        private void OnFacebookLoginSucceeded()
        {
            _facebookService.FacebookLoginSucceeded -= OnFacebookLoginSucceeded;
            _facebookService.FacebookAlreadyLogin -= OnFacebookLoginSucceeded;
            _reloginWithFacebook = true;
        }

        private void OnQuitGame()
        {
            if (QuitGame != null)
            {
                QuitGame();
            }
        }

        #endregion

        #region Process Events

        /// <summary>
        /// Every failure drops the live session and stored credentials before the dialog, and every
        /// branch ends in DialogWindowControllerOnClosed.
        /// </summary>
        private void ProcessEventServiceOnLoginFailed(protocol.ActionError error, long banTimeLeft)
        {
            _account.ClearSession();
            _spinnerController.Close();
            ResetSessionInfo();
            switch (error)
            {
                case ActionError.INVALID_DEVICE_ID:
                    _windowsService.DialogWindowController.ShowInvalidDeviceIdErrorDialog();
                    break;
                case ActionError.DOUBLE_LOGIN:
                    _windowsService.DialogWindowController.ShowDoubleLoginErrorDialog();
                    ProblemReportSender.SendReportAProblem(String.Format("LoginFailed: {0}", error));
                    break;
                case ActionError.BANNED_USER:
                    long minutes;
                    long seconds;
                    {
                    // banTimeLeft is in milliseconds: 125500 gives 125 whole seconds, and DivRem
                    // turns that into 2 minutes and 5 seconds.
                    long totalSeconds = banTimeLeft / 1000;
                    minutes = Math.DivRem(totalSeconds, 60, out seconds);
                    }
                    _windowsService.DialogWindowController.ShowBannedUserErrorDialog(minutes, seconds);
                    break;
                case ActionError.PERMANENTLY_BANNED_USER:
                    _windowsService.DialogWindowController.ShowPermanentlyBannedUserErrorDialog();
                    break;
                default:
                    _windowsService.DialogWindowController.ShowInternalServerErrorDialog();

                    // Forced logouts get the generic dialog but are not reported.
                    if (!error.Equals(ActionError.FORCED_LOGOUT))
                    {
                        ProblemReportSender.SendReportAProblem(String.Format("LoginFailed: {0}", error));
                    }
                    break;
            }
            _windowsService.DialogWindowController.Closed += DialogWindowControllerOnClosed;
        }

        /// <summary>
        /// Moves to MainMenu, initialises the account and store exchanges, and persists nickname,
        /// last position and skin. Both view stacks are cleared so the main menu opens on its own,
        /// and both Facebook flags are reset. A pending skin list is shown, and guest sessions
        /// begin watching for a Facebook sign-in.
        /// </summary>
        private void ProcessEventServiceOnLoginSucceeded(pUserAccountInfo userAccountInfo, long sessionSecret)
        {
            _spinnerController.Close();

            _processActionService.SetGameState(GameState.MainMenu);
            _account.Init(userAccountInfo, sessionSecret);
            StoreService.InitializeExchanges();
            _optionsService.SetNickname(_account.PlayerName);
            // Only the x and z of the last position are kept, as the 2D map position.
            _optionsService.SetLastPosition(new Vector2i(userAccountInfo.last_position.x, userAccountInfo.last_position.z));
            _optionsService.SetSkin();

            _viewStack.Clear();
            _modalViewStack.Clear();

            _autoLoginWithFacebook = false;
            _reloginWithFacebook = false;
            _mainMenuController.ShowView();

            // The analytics event name depends on the stored session type.
            Flurry.LogEvent(_optionsService.Options.LastSessionType == SessionType.Facebook ? "LoginAsFacebook" : "LoginAsGuest");

            if (_showSkinList)
            {
                ShowSkinList();
            }
            if (_optionsService.Options.LastSessionType.Equals(SessionType.Guest))
            {
                _facebookService.FacebookLoginSucceeded += OnFacebookLoginSucceeded;
                _facebookService.FacebookAlreadyLogin += OnFacebookLoginSucceeded;
            }
        }

        /// <summary>
        /// The input is prefilled with the stored nickname and limited to MaxNicknameLength; the
        /// result comes back in InputWindowControllerOnClosed.
        /// </summary>
        private void ShowUsernameInputWindow()
        {
            _windowsService.InputWindowController.Closed += InputWindowControllerOnClosed;
            _windowsService.InputWindowController.ShowUsernameInput(_optionsService.Options.Nickname, _setupProtocolSettings.MaxNicknameLength);
        }

        /// <summary>
        /// NICKNAME_ALREADY_IN_USE reopens the input at once and flags the skin list for after
        /// login. Invalid nickname, bad word and REGISTER_ERROR_NICKNAME_EXISTS show a message and
        /// return to the input when it closes. INVALID_DEVICE_ID and unlisted errors show a dialog
        /// handled by DialogWindowControllerOnClosed.
        /// </summary>
        private void ProcessEventServiceOnRegisterFailed(protocol.ActionError actionError)
        {
            _spinnerController.Close();
            switch (actionError)
            {
                case ActionError.NICKNAME_ALREADY_IN_USE:
                    _showSkinList = true;
                    ShowUsernameInputWindow();
                    break;
                case ActionError.INVALID_NICKNAME:
                    _windowsService.MessageWindowController.ShowInvalidNicknameErrorMessage();
                    _windowsService.MessageWindowController.Closed += ReturnToUsernameInputWindow;
                    break;
                case ActionError.INVALID_DEVICE_ID:
                    _windowsService.DialogWindowController.ShowInvalidDeviceIdErrorDialog();
                    _windowsService.DialogWindowController.Closed += DialogWindowControllerOnClosed;
                    break;
                case ActionError.BAD_WORD:
                    _windowsService.MessageWindowController.ShowBadWordErrorMessage();
                    _windowsService.MessageWindowController.Closed += ReturnToUsernameInputWindow;
                    break;
                case ActionError.REGISTER_ERROR_NICKNAME_EXISTS:
                    _windowsService.MessageWindowController.ShowNicknameAlreadyInUseErrorMessage();
                    _windowsService.MessageWindowController.Closed += ReturnToUsernameInputWindow;
                    break;
                default:
                    _windowsService.DialogWindowController.ShowInternalServerErrorDialog();
                    _windowsService.DialogWindowController.Closed += DialogWindowControllerOnClosed;
                    Logger.LogError("Uncaught error: " + actionError);
                    ProblemReportSender.SendReportAProblem(String.Format("RegisterFailed: {0}", actionError));
                    break;
            }
        }

        /// <summary>
        /// Facebook credentials win if both are present; the chosen credentials and session type
        /// are stored, then a login action is sent. If both are null nothing is stored or sent.
        /// </summary>
        private void ProcessEventServiceOnRegisterSucceeded(pFacebookLoginCredentials fbLoginCredentials, pGuestLoginCredentials guestLoginCredentials)
        {
            if (fbLoginCredentials != null)
            {
                _optionsService.SetLastSessionType(SessionType.Facebook);
                _optionsService.SetUserAuthId(fbLoginCredentials.id);
                _optionsService.SetUserAuthKey(fbLoginCredentials.auth_key);
                _optionsService.SetFacebookId(fbLoginCredentials.facebook_id);
                _processActionService.LoginAction(SessionType.Facebook);
            }
            else if (guestLoginCredentials != null)
            {
                _optionsService.SetLastSessionType(SessionType.Guest);
                _optionsService.SetUserAuthId(guestLoginCredentials.id);
                _optionsService.SetUserAuthKey(guestLoginCredentials.auth_key);
                _processActionService.LoginAction(SessionType.Guest);
            }
        }

        /// <summary>
        /// Moves to MainMenu, initialises the account and persists the user info. If the account
        /// reports a joined map it stops there and leaves the views alone. Otherwise the stacks are
        /// cleared, flags reset and the main menu shown; when the server says the player is on a
        /// map, the connecting spinner stays up until MapRejoined.
        /// </summary>
        private void ProcessEventServiceOnRestoreSessionSucceeded(pUserAccountInfo userAccountInfo, bool isOnMap, long sessionSecret)
        {
            _processActionService.SetGameState(GameState.MainMenu);
            _account.Init(userAccountInfo, sessionSecret);
            StoreService.InitializeExchanges();
            UpdateUserInfo(userAccountInfo);
            if (_account.MapJoined)
            {
                return;
            }
            _viewStack.Clear();
            _modalViewStack.Clear();

            _autoLoginWithFacebook = false;
            _reloginWithFacebook = false;
            _mainMenuController.ShowView();
            if (isOnMap)
            {
                _processEventService.MapRejoined += ProcessEventServiceOnMapRejoined;
                _spinnerController.Show(WaitingType.Connecting);
            }
            else
            {
                _spinnerController.Close();
            }
        }

        private void ProcessEventServiceOnUserAccountUpdated(pUserAccountInfo userAccountInfo)
        {
            // Both the live account and the persisted options get the new info.
            _account.UpdateInfo(userAccountInfo);
            UpdateUserInfo(userAccountInfo);
        }

        /// <summary>
        /// The handler detaches itself first. Positive trims the name and checks it: empty, or
        /// shorter than MinNicknameLength or longer than MaxNicknameLength, shows an error and
        /// returns to the input; with a minimum of 3, "  ab " trims to "ab", length 2, and is
        /// rejected. A valid name registers the guest under the connecting spinner. Negative
        /// returns to the account view; any other value throws.
        /// </summary>
        private void InputWindowControllerOnClosed(WindowButtonType windowButtonType, string name)
        {
            _windowsService.InputWindowController.Closed -= InputWindowControllerOnClosed;
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    {
                        name = name.Trim();
                        if (String.IsNullOrEmpty(name))
                        {
                            _windowsService.MessageWindowController.ShowEmptyNameErrorMessage();
                            _windowsService.MessageWindowController.Closed += ReturnToUsernameInputWindow;
                        }
                        else if (name.Length < _setupProtocolSettings.MinNicknameLength || name.Length > _setupProtocolSettings.MaxNicknameLength)
                        {
                            _windowsService.MessageWindowController.ShowInvalidNicknameErrorMessage();
                            _windowsService.MessageWindowController.Closed += ReturnToUsernameInputWindow;
                        }
                        else
                        {
                            _spinnerController.Show(WaitingType.Connecting);
                            _processActionService.GuestRegisterAction(_optionsService.Options.UniqueIdentifier, name);
                        }
                        break;
                    }
                case WindowButtonType.Negative:
                    {
                        ShowView();
                        break;
                    }
                default:
                    throw new ArgumentOutOfRangeException("windowButtonType");
            }
        }
        #endregion

        protected virtual void OnRemoteLogout()
        {
            // The delegate is copied to a local before the null check and call.
            Action handler = RemoteLogout;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
