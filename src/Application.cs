using Planet.Ads;
using Planet.Controller;
using Planet.Controller.Account;
using Planet.Controller.Game;
using Planet.Controller.Network;
using Planet.Controller.Shared.Spinner;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Service.Audio;
using Planet.Service.CrashWatcher;
using Planet.Service.Localization;
using Planet.Service.ModalWindowsService;
using Planet.Service.Network;
using Planet.Service.Options;
using Uniject;

namespace Planet
{
    /// <summary>
    /// The composition root that the scene entry resolves. Taking the account, main menu and
    /// services builds the object graph (the localization service first, so the saved language
    /// applies before any view is built); the game process, whose store needs the server's
    /// settings, is made by the main menu when the player first plays. The constructor then
    /// starts the client and connects. It lives on its own object, which forwards focus and quit to it.
    /// </summary>
    public class Application : TestableComponent
    {
        private readonly IConnectionService _connectionService;
        private readonly IAccountController _accountController;
        private readonly IProcessActionService _processActionService;
        private readonly IThreadController _threadController;
        private readonly ITimeController _timeController;
        private readonly IAudioService _audioService;
        private readonly IOptionsService _optionsService;
        private readonly ISpinnerController _spinnerController;
        private readonly IWindowsService _windowsService;

        public Application(TestableGameObject obj, ILocalizationService localizationService, IOptionsService optionsService,
            ICrashWatcherService crashWatcherService, IProcessActionService processActionService, IThreadController threadController,
            ITimeController timeController, IAudioService audioService, IConnectionService connectionService,
            IAccountController accountController, IMainMenuController mainMenuController,
            ISpinnerController spinnerController, IWindowsService windowsService)
            : base(obj)
        {
            _optionsService = optionsService;
            _processActionService = processActionService;
            _threadController = threadController;
            _timeController = timeController;
            _audioService = audioService;
            _connectionService = connectionService;
            _accountController = accountController;
            _spinnerController = spinnerController;
            _windowsService = windowsService;

            // Server answers may be handled off the main thread; the windows they open are not.
            connectionService.ConnectionSuccessful += () => threadController.AddTaskToMainThread(accountController.ProcessConnectionSuccessful);
            connectionService.UpdateNeeded += (urgency, marketUrl) => threadController.AddTaskToMainThread(() => OnUpdateNeeded(urgency, marketUrl));
            connectionService.Reconnecting += () => spinnerController.Show(WaitingType.Connecting);
            connectionService.PerformQuit += Quit;
            accountController.QuitGame += Quit;
            accountController.EscapePressed += ShowQuitGameDialog;
            mainMenuController.EscapePressed += ShowQuitGameDialog;

            processActionService.SetGameState(GameState.Init);
            mainMenuController.ShowBackground();
            spinnerController.Show(WaitingType.Connecting);
            if (crashWatcherService.CrashedLastTime)
            {
                windowsService.MessageWindowController.ShowApplicationCrashedLastTimeWarning(crashWatcherService.StartLookRadius, crashWatcherService.FinalLookRadius);
                crashWatcherService.ResetCrashFlag();
            }

            AdsManager.StartSession(UnityEngine.Debug.isDebugBuild);
            if (optionsService.Options.IsApplicationStartedFirstTime)
            {
                AdsManager.TrackConversion();
                optionsService.SetIsApplicationStartedFirstTime(false);
            }

            connectionService.Connect();
        }

        /// <summary>
        /// Losing focus (or being paused, which brings a focus loss) stops the sounds and the world
        /// clock, and tells the connection that reconnecting can wait.
        /// </summary>
        public override void OnApplicationFocus(bool focus)
        {
            _connectionService.GameWithFocus = focus;
            if (focus)
            {
                _audioService.ResumeSounds();
                _timeController.ResumeTime();
            }
            else
            {
                _audioService.PauseSounds();
                _timeController.PauseTime();
            }
        }

        /// <summary>
        /// Tells the server goodbye, if connected, and lets the writer flush it; the closing link is
        /// not treated as a loss. The workers stop, and the options are saved.
        /// </summary>
        public override void OnApplicationQuit()
        {
            _connectionService.Stop();
            if (_connectionService.IsConnected)
            {
                _processActionService.DisconnectAction();
                _connectionService.GracefulDisconnect();
            }
            _audioService.StopSounds();
            _threadController.Destroy();
            _optionsService.Save();
            AdsManager.EndSession();
        }

        /// <summary>
        /// An optional update may be taken from the market or put off; either way the login goes
        /// on. A critical one leaves only the market, and the game quits.
        /// </summary>
        private void OnUpdateNeeded(ClientUpdateUrgency urgency, string marketUrl)
        {
            _spinnerController.Close();
            if (urgency == ClientUpdateUrgency.CriticalUpdateAvailable)
            {
                _windowsService.MessageWindowController.ClosedWithArg += CriticalUpdateMessageOnClosed;
                _windowsService.MessageWindowController.ShowCriticalUpdateAvailableMessage(marketUrl);
                return;
            }
            _windowsService.DialogWindowController.Closed += buttonType =>
            {
                if (buttonType == WindowButtonType.Positive)
                {
                    UnityEngine.Application.OpenURL(marketUrl);
                }
                _accountController.ProcessConnectionSuccessful();
            };
            _windowsService.DialogWindowController.ShowUpdateAvailableDialog();
        }

        private void CriticalUpdateMessageOnClosed(object marketUrl)
        {
            _windowsService.MessageWindowController.ClosedWithArg -= CriticalUpdateMessageOnClosed;
            UnityEngine.Application.OpenURL((string) marketUrl);
            Quit();
        }

        private void ShowQuitGameDialog()
        {
            _windowsService.DialogWindowController.Closed += QuitGameDialogOnClosed;
            _windowsService.DialogWindowController.ShowQuitGameDialog();
        }

        private void QuitGameDialogOnClosed(WindowButtonType buttonType)
        {
            if (buttonType == WindowButtonType.Positive)
            {
                Quit();
            }
        }

        private static void Quit()
        {
            UnityEngine.Application.Quit();
        }
    }
}
