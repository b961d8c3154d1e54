/*
 * Drives a game session from joining the map to returning to the main menu, reacting to events
 * from the network, map, HUD, input, teleport and media-share services. The constructor attaches
 * handlers that stay for the object's lifetime. Subscribe runs once a join or rejoin succeeds and
 * attaches the per-session handlers; Unsubscribe, run from QuitGame, detaches them again. Most
 * exit paths (leaving, remote logout, a forced menu, a failed restore, an interrupted connection)
 * end in QuitGame, which resets the shared services and shows the main menu. Work that touches
 * Unity objects from event handlers is often queued through AddTaskToMainThread. Four bool fields
 * carry state between handlers: input readiness, a pending dig hold, input to restore after a
 * reconnect, and HUD visibility.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using global::Tools;
using Planet.Ads;
using Planet.Controller.Account;
using Planet.Controller.Entity;
using Planet.Controller.Environment;
using Planet.Controller.Game.HUD;
using Planet.Controller.Input;
using Planet.Controller.Map;
using Planet.Controller.MainMenu.Options;
using Planet.Controller.Network;
using Planet.Controller.ProgressBar;
using Planet.Controller.Shared.Spinner;
using Planet.Enums;
using static Planet.Enums.LangResources;
using Planet.Enums.View;
using Planet.Model;
using Planet.Model.Atlas;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Options;
using Planet.Service.Audio;
using Planet.Service.EnemyPool;
using Planet.Service.Facebook;
using Planet.Service.Map;
using Planet.Service.MediaShare;
using Planet.Service.ModalWindowsService;
using Planet.Service.Network;
using Planet.Service.Options;
using Planet.Service.ParticleGenerator;
using Planet.Service.UserInput;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View;
using Planet.View.Entity;
using Planet.View.Game.HUD.MediaShare;
using Planet.View.Shared.ToolButton;
using protocol;
using UnityEngine;
using Thread = Planet.Enums.Thread.TaskType;

namespace Planet.Controller.Game
{
    /// <summary>
    /// Owns no game state of its own beyond four flags and a timer. It connects services: each
    /// handler either forwards an event to another service or runs a short sequence of calls whose
    /// order matters.
    /// </summary>
    public class GameProcessController : IGameProcessController
    {
        /// <summary>
        /// Delays the fullscreen "loading" ad by one second after a join or rejoin.
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the ad call is queued to
        /// the main thread. The handler stops the timer, so each start shows at most one ad.
        /// </summary>
        private readonly Timer _timer = new Timer();
        private readonly IProcessEventService _processEventService;
        private readonly IProcessActionService _processActionService;
        private readonly IEnemyPoolService _enemyPoolService;
        private readonly IEnvironmentController _environmentController;
        private readonly IMapController _mapController;
        private readonly IProgressBarController _progressBarController;
        private readonly IUserInputService _userInputService;
        private readonly IBlockInteractionController _blockInteractionController;
        private readonly ISetupProtocolSettings _protocolSettings;
        private readonly ITeleportService _teleportService;
        private readonly IConnectionService _connectionService;
        private readonly IPlayerController _playerController;
        private readonly IHUDController _hudController;
        private readonly IWindowsService _windowsService;
        private readonly IOptionsService _optionsService;
        private readonly IBlocksProcessService _blocksProcessService;
        private readonly IMainMenuController _mainMenuController;
        private readonly IMap _map;
        private readonly IAccount _account;
        private readonly IAudioListenerService _audioListenerService;
        private readonly IOptionsController _optionsController;
        private readonly IModalViewStack _modalViewStack;
        private readonly IViewStack _viewStack;
        private readonly ISpinnerController _spinnerController;
        private readonly IThreadController _threadController;
        private readonly IMediaShareService _mediaShareService;
        private readonly IFacebookService _facebookService;
        private readonly IParticleGeneratorService _particleGeneratorService;
        private readonly IAtlasResources _atlasResources;
        private readonly IAccountController _accountController;

        /// <summary>
        /// Counts the two readiness signals, from the HUD and from user input, in CheckEnableInput.
        /// The first signal to arrive sets it; the second enables input.
        /// </summary>
        private bool _hudElementsReady;
        /// <summary>
        /// Set when a dig hold starts. StopDig sends one HoldFinish while it is set and then clears
        /// it, so the server gets at most one finish per hold, however many stop paths run.
        /// </summary>
        private bool _processingDigStop;
        /// <summary>
        /// Set when input was on at a network error, or by LeaveGame. The restore-session path
        /// reads it to decide whether to re-enable input, the player and the Escape handler, and
        /// then clears it.
        /// </summary>
        private bool _shouldRestoreUserInputService;
        /// <summary>
        /// Mirrors the last HudControllerStateChanged value. The restore-session path reads it so
        /// that it does not call Show on a HUD that is already visible.
        /// </summary>
        private bool _hudControllerShown;

        /// <summary>
        /// Takes every collaborator by injection and wires the handlers that must work before any
        /// session exists: join results, tick updates, session restore, network errors, map
        /// progress and HUD actions. The menu audio listener stays active until the first chunks
        /// are built.
        /// </summary>
        public GameProcessController(IProcessEventService processEventService,
                                     IProcessActionService processActionService,
                                     IEnemyPoolService enemyPoolService,
                                     IEnvironmentController environmentController,
                                     IMapController mapController,
                                     IProgressBarController progressBarController,
                                     IUserInputService userInputService,
                                     ISetupProtocolSettings protocolSettings,
                                     IBlockInteractionController blockInteractionController,
                                     ITeleportService teleportService,
                                     IConnectionService connectionService,
                                     IPlayerController playerController,
                                     IHUDController hudController,
                                     IWindowsService windowsService,
                                     IOptionsService optionsService,
                                     IBlocksProcessService blocksProcessService,
                                     IMap map,
                                     IMainMenuController mainMenuController,
                                     IAccount account,
                                     IAudioListenerService audioListenerService,
                                     IOptionsController optionsController,
                                     IModalViewStack modalViewStack,
                                     IViewStack viewStack,
                                     ISpinnerController spinnerController,
                                     IThreadController threadController,
                                     IMediaShareService mediaShareService,
                                     IFacebookService facebookService,
                                     IParticleGeneratorService particleGeneratorService,
                                     IAtlasResources atlasResources,
                                     IAccountController accountController) {
            _enemyPoolService = enemyPoolService;
            _mapController = mapController;
            _hudController = hudController;
            _windowsService = windowsService;
            _mainMenuController = mainMenuController;
            _progressBarController = progressBarController;
            _processActionService = processActionService;
            _processEventService = processEventService;
            _environmentController = environmentController;
            _teleportService = teleportService;
            _environmentController = environmentController;
            _optionsService = optionsService;
            _blocksProcessService = blocksProcessService;
            _blockInteractionController = blockInteractionController;
            _map = map;
            _account = account;
            _playerController = playerController;
            _audioListenerService = audioListenerService;
            // The game listener is handed over first, so that
            // MapControllerOnInitialBuildChunksCompleted can later switch to it with
            // SwitchToGameListener.
            _audioListenerService.SetGameAudioListener(_playerController.AudioListener);
            _audioListenerService.SwitchToMenuListener();
            _userInputService = userInputService;
            _connectionService = connectionService;
            // One of the two readiness signals counted by CheckEnableInput. HUDControllerOnReady,
            // added below, is the other.
            _userInputService.Ready += UserInputServiceOnReady;
            _protocolSettings = protocolSettings;

            // These process-event handlers are never removed in this class. The per-session set is
            // added separately in Subscribe.
            _processEventService.JoinMapSucceeded += ProcessEventServiceOnJoinMapSucceeded;
            _processEventService.JoinMapFailed += ProcessEventServiceOnJoinMapFailed;
            _processEventService.UpdateTickEventReceived += ProcessEventServiceOnUpdateTickEventReceived;
            _processEventService.PutBlockFailedEvent += ProcessEventServiceOnPutBlockFailedEvent;
            _processEventService.RestoreSessionSucceeded += OnRestoreSessionSucceeded;
            _processEventService.RestoreSessionFailed += OnRestoreSessionFailed;
            _connectionService.NetworkErrorHappened += ConnectionServiceOnNetworkErrorHappened;
            _mapController.ProgressBarValueChanged += MapControllerOnProgressBarValueChanged;
            _mapController.ChunkletBuiltFinished += MapControllerOnChunkletBuiltFinished;
            _hudController.QuitMenuItemPressed += HUDControllerOnQuitMenuItemPressed;
            _hudController.ToolButtonClicked += HUDControllerOnToolButtonClicked;
            _hudController.TeleportToChunk += HUDControllerOnTeleportToChunk;
            _hudController.TeleportToSpawn += HUDControllerOnTeleportToSpawn;
            _hudController.TeleportToPlayer += HUDControllerOnTeleportToPlayer;
            _hudController.ChatMessageSent += HUDControllerOnChatMessageSent;
            _hudController.MediaShareActionPerformed += HUDControllerOnMediaShareActionPerformed;
            _hudController.Closed += HudControllerOnClosed;
            _hudController.UserInputStateChanged += HudControllerOnUserInputStateChanged;

            _optionsController = optionsController;
            _modalViewStack = modalViewStack;
            _viewStack = viewStack;
            _spinnerController = spinnerController;
            _threadController = threadController;
            _mediaShareService = mediaShareService;
            _facebookService = facebookService;
            _particleGeneratorService = particleGeneratorService;
            _atlasResources = atlasResources;
            _accountController = accountController;

            // Ready fires once in practice, because HUDControllerOnReady removes itself. It hands
            // the HUD dead areas and hotbar size to input and inventory before input may be
            // enabled.
            _hudController.Ready += HUDControllerOnReady;
            _environmentController.LightLevelChanged += EnvironmentControllerOnLightLevelChanged;
            _mediaShareService.PrepareForScreenshotTaken += MediaShareServiceOnPrepareForScreenshotTaken;
            _mediaShareService.ScreenshotTaken += MediaShareServiceOnScreenshotTaken;
            // Banner ads take their vertical offset from the HUD layout, and the current texture
            // pack from the saved options, before any map is shown.
            AdsManager.BannerVerticalOffset = _hudController.BannerAdsVerticalOffset;
            _atlasResources.SetTexturePack(_optionsService.Options.TexturePack);
        }

        /// <summary>
        /// Can run while a join, teleport or restore is still in progress. The loading and teleport
        /// handlers are removed at once, on the calling thread, so they cannot fire while the
        /// teardown waits in the main-thread queue.
        /// </summary>
        private void AccountControllerOnRemoteLogout() {
            _teleportService.AllRequestedChunksLoaded -= TeleportServiceOnAllRequestedChunksLoaded;
            _progressBarController.Closed -= ProgressBarControllerOnClosed;
            _mapController.InitialBuildChunksCompleted -= MapControllerOnInitialBuildChunksCompleted;
            _mapController.AllRequestedChunksLoaded -= MapControllerOnAllRequestedChunksLoaded;

            // The teardown touches Unity objects, so it is queued. The map is destroyed before
            // QuitGame, which then resets it and shows the menu.
            _threadController.AddTaskToMainThread(() => {
                _spinnerController.Close();
                _userInputService.Disable();
                _hudController.Close();
                _mapController.Destroy();
                QuitGame();
            });
        }

        /// <summary>
        /// Starts a fresh join: the screen is kept awake until QuitGame restores the system
        /// setting. The progress bar's Closed event is hooked so that closing the bar cancels the
        /// join. The map controller then sends the join, and the result comes back through
        /// ProcessEventServiceOnJoinMapSucceeded or ProcessEventServiceOnJoinMapFailed.
        /// </summary>
        public void JoinMap(Vector2i? position = null, bool restoreLastPosition = true) {
            Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
            _progressBarController.Show();
            _progressBarController.Closed += ProgressBarControllerOnClosed;
            _mapController.JoinMap(_optionsService.Options.ChunkletLookRadius, position, restoreLastPosition);
        }

        /// <summary>
        /// Re-enters a map whose position and chunk list the caller already has, for example after
        /// a reconnect. It repeats the setup of ProcessEventServiceOnJoinMapSucceeded without a
        /// join reply, and it sets the look radius here because no JoinMap call passes it.
        /// </summary>
        public void RejoinMap(pMapPosition mapPosition, List<pChunkPosition> pChunkPositions, long tick) {
            Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
            _progressBarController.Show();
            _progressBarController.Closed += ProgressBarControllerOnClosed;

            _mapController.SetLookRadius(_optionsService.Options.ChunkletLookRadius);
            _enemyPoolService.Initialize();

            // The ad is shown only when one is already cached for "loading", one second after the
            // timer starts.
            if (AdsManager.IsFullscreenAdCachedForLocation("loading")) {
                _timer.Interval = 1000;
                _timer.Elapsed += (sender, args) => {
                    _timer.Stop();
                    _threadController.AddTaskToMainThread(() => AdsManager.ShowFullscreenAd("loading"));
                };
                _timer.Start();
            }

            // Subscribe must run before Initialize, so that InitialBuildChunksCompleted, which the
            // map may raise once its chunks are built, already has its handler.
            Subscribe(tick);
            _mapController.Initialize(_playerController, mapPosition, pChunkPositions);
            _userInputService.InitializeRotationAngle(_playerController.HeadRotation);
            // One-shot: MapControllerOnAllRequestedChunksLoaded removes itself once every chunk
            // has loaded, and then enables the environment at the player's head.
            _mapController.AllRequestedChunksLoaded += MapControllerOnAllRequestedChunksLoaded;
            _playerController.SetMinTimeBetweenMoveActionInMilliseconds(_protocolSettings.MinTimeBetweenMoveAction);
            _playerController.UpdateFarClipDistance();
            _account.MapJoined = true;
        }

        /// <summary>
        /// A finished dig ends the hold the same way as the player releasing input, which sends
        /// HoldFinish if DigStarted set the flag.
        /// </summary>
        private void BlockInteractionControllerOnDigFinished(float s) {
            UserInputServiceOnDigStop();
        }

        /// <summary>
        /// Marks that a HoldFinish is owed to the server. StopDig pays it from any of five paths:
        /// dig finished, dig stop, block selected, build, or QuitGame.
        /// </summary>
        private void BlockInteractionControllerOnDigStarted() {
            _processingDigStop = true;
        }

        /// <summary>
        /// Selecting another block ends any hold in progress before the input service learns
        /// whether the selection is at the same position.
        /// </summary>
        private void BlockInteractionControllerOnSelected(bool areEqualsPosition) {
            StopDig();
            _userInputService.SetAreEqualsPositionFlag(areEqualsPosition);
        }

        /// <summary>
        /// Enables input only on the second call. Example: the HUD is ready first, so the flag
        /// becomes true; when input reports ready, Enable runs. Either order works, because each
        /// Ready handler removes itself and so counts once.
        /// </summary>
        private void CheckEnableInput() {
            if (_hudElementsReady) {
                _userInputService.Enable();
            } else {
                _hudElementsReady = true;
            }
        }

        /// <summary>
        /// With shouldReconnect the map is left normally; otherwise a forced leave is sent. Both
        /// branches destroy the map, unhook the progress-bar cancel path so it cannot run a second
        /// teardown, and then quit to the menu.
        /// </summary>
        private void ConnectionServiceOnConnectingInterrupted(bool shouldReconnect) {
            if (shouldReconnect) {
                _mapController.LeaveMap();
                _mapController.Destroy();
            } else {
                _processActionService.ForceLeaveMapAction();
                _mapController.Destroy();
            }

            _progressBarController.Closed -= ProgressBarControllerOnClosed;
            QuitGame();

            // QuitGame has just set GameState.MainMenu. When the connection is gone, the state is
            // lowered to Init here, so the order of these two calls matters.
            if (!_connectionService.IsConnected) {
                _processActionService.SetGameState(GameState.Init);
            }
        }

        /// <summary>
        /// Runs its work on the main thread. The processing-escape flag on the progress bar is
        /// cleared here and set again by OnRestoreSessionSucceeded.
        /// </summary>
        private void ConnectionServiceOnNetworkErrorHappened() {
            _threadController.AddTaskToMainThread(() => {
                _progressBarController.SetProcessingEscapePressed(false);
                // OR-assigned so that a second error, arriving after input was already disabled by
                // the first, does not erase the record that input has to be restored. A true value
                // set by LeaveGame survives as well.
                _shouldRestoreUserInputService |= _userInputService.Enabled;
                // Input, the player and the Escape handler are turned off together here, and
                // MapControllerOnAllRequestedChunksLoadedAfterRestoreSession turns them back on
                // together.
                if (_shouldRestoreUserInputService) {
                    _userInputService.Disable();
                    _playerController.Enabled = false;
                    _userInputService.EscapePressed -= _hudController.UserInputServiceOnEscapePressed;
                }
                // Stops the player even when input was already off, so no movement from before the
                // error keeps going.
                _playerController.Stop();
            });
        }

        /// <summary>
        /// Used by the media-share and server-message flows, which later call EnableInputAndHud to
        /// undo it.
        /// </summary>
        private void DisableInputAndHud() {
            _hudController.Close();
            _userInputService.Disable();
        }

        private void EnableInputAndHud() {
            _hudController.Show();
            _userInputService.Enable();
        }

        /// <summary>
        /// A light change needs the map light rebuilt, and the held item checked, because it may
        /// emit or depend on light.
        /// </summary>
        private void EnvironmentControllerOnLightLevelChanged() {
            _mapController.RebuildMapLight();
            _playerController.CheckCurrentItemLightLevelChanged();
        }

        /// <summary>
        /// Undoes a media action that was waiting on login. The recording UI is reset only when
        /// recording was the action that started the login. All three login handlers are removed,
        /// so a later login does not replay the action.
        /// </summary>
        private void FacebookServiceOnFacebookLoginFailed() {
            if (_mediaShareService.InitiatedMediaShareAction == MediaShareAction.StartRecording) {
                _hudController.ResetVideoRecording();
            }
            _mediaShareService.InitiatedMediaShareAction = MediaShareAction.None;
            EnableInputAndHud();

            _facebookService.FacebookLoginSucceeded -= FacebookServiceOnFacebookLoginSucceeded;
            _facebookService.FacebookLoginFailed -= FacebookServiceOnFacebookLoginFailed;
            _facebookService.FacebookAlreadyLogin -= FacebookServiceOnFacebookLoginSucceeded;
        }

        /// <summary>
        /// AlreadyLogin is routed here as well, so an existing session goes straight on to the
        /// remembered action. The handlers are removed first, which makes this a one-time
        /// continuation of the dialog flow.
        /// </summary>
        private void FacebookServiceOnFacebookLoginSucceeded() {
            _facebookService.FacebookLoginSucceeded -= FacebookServiceOnFacebookLoginSucceeded;
            _facebookService.FacebookLoginFailed -= FacebookServiceOnFacebookLoginFailed;
            _facebookService.FacebookAlreadyLogin -= FacebookServiceOnFacebookLoginSucceeded;

            // Only the two actions that can start a login have a case here; any other value does
            // nothing.
            switch (_mediaShareService.InitiatedMediaShareAction) {
                case MediaShareAction.TakeScreenshot:
                    _mediaShareService.TakeScreenshot();
                    break;

                case MediaShareAction.StartRecording:
                    _mediaShareService.StartRecordingVideo();
                    break;
            }
        }

        private void HUDControllerOnChatMessageSent(string message) {
            _processActionService.ChatAction(message);
        }

        /// <summary>
        /// When the user is logged in, the action runs at once. Otherwise it is stored in
        /// InitiatedMediaShareAction, the HUD and input are hidden, and a dialog is shown whose
        /// close handler decides whether to log in. Stopping a recording never needs a login.
        /// </summary>
        private void HUDControllerOnMediaShareActionPerformed(MediaShareAction mediaShareAction) {
            switch (mediaShareAction) {
                case MediaShareAction.TakeScreenshot:
                    if (_facebookService.IsLoggedIn) {
                        _mediaShareService.TakeScreenshot();
                    } else {
                        // Stored on the service so that the login-success handler knows which
                        // action to resume.
                        _mediaShareService.InitiatedMediaShareAction = MediaShareAction.TakeScreenshot;
                        DisableInputAndHud();
                        _windowsService.DialogWindowController.Closed += MediaShareActionWithoutFacebookDialogOnClosed;
                        _windowsService.DialogWindowController.ShowShareScreenshotWithoutFacebookDialog();
                    }
                    break;

                case MediaShareAction.StartRecording:
                    if (_facebookService.IsLoggedIn) {
                        _mediaShareService.StartRecordingVideo();
                    } else {
                        _mediaShareService.InitiatedMediaShareAction = MediaShareAction.StartRecording;
                        DisableInputAndHud();
                        _windowsService.DialogWindowController.Closed += MediaShareActionWithoutFacebookDialogOnClosed;
                        _windowsService.DialogWindowController.ShowRecordingVideoWithoutFacebookDialog();
                    }
                    break;

                // Stopping a recording passes the player's current chunk position to the service.
                case MediaShareAction.StopRecording:
                    _mediaShareService.StopRecordingVideo(_playerController.ChunkPosition);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("mediaShareAction");
            }
        }

        private void HUDControllerOnQuitMenuItemPressed() {
            LeaveGame();
        }

        /// <summary>
        /// The clicked button's item stack becomes the player's current item.
        /// </summary>
        private void HUDControllerOnToolButtonClicked(IToolButton toolButton) {
            _playerController.CurrentItem = toolButton.ItemStack;
        }

        /// <summary>
        /// Closing the HUD also disables input and stops the player, so the player does not keep
        /// moving behind windows.
        /// </summary>
        private void HudControllerOnClosed() {
            _userInputService.Disable();
            _playerController.Stop();
        }

        /// <summary>
        /// HUD visibility drives particles, enemy instant mode and chunklet rendering together, and
        /// it is recorded for the restore-session path.
        /// </summary>
        private void HudControllerOnHudControllerStateChanged(bool state) {
            _hudControllerShown = state;
            if (state) {
                _particleGeneratorService.Activate();
            } else {
                _particleGeneratorService.Deactivate();
            }
            _enemyPoolService.SetInstantMode(state);
            _mapController.EnableChunkletsRenderer(state);
        }

        /// <summary>
        /// The player is stopped whenever input is switched off. Resources.UnloadUnusedAssets runs
        /// on every change of input state, in both directions.
        /// </summary>
        private void HudControllerOnUserInputStateChanged(bool state) {
            if (!state) {
                _playerController.Stop();
            }
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Starts a leave and waits for the server. The spinner stays up until MapLeft reaches
        /// ProcessEventServiceOnMapLeft, which runs QuitGame.
        /// </summary>
        private void LeaveGame() {
            // Set so that, if a reconnect restores the session before the leave completes, input
            // and the player come back.
            _shouldRestoreUserInputService = true;
            _playerController.Enabled = false;
            _mapController.LeaveMap();
            _spinnerController.Show(WaitingType.Connecting);
        }

        /// <summary>
        /// The main menu was shown without this class, so the session is torn down to match it.
        /// </summary>
        private void MainMenuControllerOnShowedViewForcibly() {
            _mapController.Destroy();
            QuitGame();
        }

        /// <summary>
        /// Partial load states are ignored. On AllChunkLoaded the handler removes itself, so it
        /// runs once per join, and the environment is enabled on the main thread at the player's
        /// head.
        /// </summary>
        private void MapControllerOnAllRequestedChunksLoaded(TeleportChunkLoadState teleportChunkLoadState) {
            if (teleportChunkLoadState != TeleportChunkLoadState.AllChunkLoaded) {
                return;
            }

            _mapController.AllRequestedChunksLoaded -= MapControllerOnAllRequestedChunksLoaded;
            _threadController.AddTaskToMainThread(() =>
                                                  _environmentController.Enable(_playerController.Head));
        }

        /// <summary>
        /// Added by ProcessEventServiceOnRestoreSessionSucceeded. It waits for the full reload,
        /// rebuilds the chunklets, and then, on the main thread, removes itself and closes the
        /// spinner shown during the restore.
        /// </summary>
        private void MapControllerOnAllRequestedChunksLoadedAfterRestoreSession(TeleportChunkLoadState teleportChunkLoadState) {
            if (teleportChunkLoadState != TeleportChunkLoadState.AllChunkLoaded) {
                return;
            }

            _mapController.RebuildChunklets();
            _threadController.AddTaskToMainThread(() => {
                                                      _mapController.AllRequestedChunksLoaded -= MapControllerOnAllRequestedChunksLoadedAfterRestoreSession;
                                                      _spinnerController.Close();
                                                      // Runs only when the network-error path or LeaveGame
                                                      // recorded that input was on. Clearing the flag
                                                      // afterwards stops a later restore from adding the
                                                      // Escape handler a second time.
                                                      if (_shouldRestoreUserInputService) {
                                                          // The HUD may still be visible, according to the
                                                          // last state event, and is shown only when it is
                                                          // not.
                                                          if (!_hudControllerShown) {
                                                              _hudController.Show();
                                                          }
                                                          _userInputService.Enable();
                                                          _playerController.Enabled = true;
                                                          _shouldRestoreUserInputService = false;
                                                          _userInputService.EscapePressed += _hudController.UserInputServiceOnEscapePressed;
                                                      }
                                                      _environmentController.ChangeEnvironmentByTransform(_playerController.Head);
                                                  });
        }

        /// <summary>
        /// Each teleport request also tells the connection service that a spinner-interrupting
        /// operation is running. TeleportServiceOnAllRequestedChunksLoaded and
        /// TeleportServiceOnTeleportFailed pass false to end it.
        /// </summary>
        private void HUDControllerOnTeleportToPlayer(long playerId) {
            _teleportService.TeleportToPlayer(playerId);
            _connectionService.ProcessSpinnerInterrupt(true);
        }

        private void HUDControllerOnTeleportToChunk(Vector2i chunkPos) {
            _teleportService.TeleportToChunk(chunkPos);
            _connectionService.ProcessSpinnerInterrupt(true);
        }

        private void HUDControllerOnTeleportToSpawn() {
            _teleportService.TeleportToSpawn();
            _connectionService.ProcessSpinnerInterrupt(true);
        }

        /// <summary>
        /// Enemies in the rebuilt chunklet get their light updated. The held item is checked only
        /// when the player stands in that same chunklet, found by converting the player's block
        /// position to chunklet coordinates.
        /// </summary>
        private void MapControllerOnChunkletBuiltFinished(Vector3i position) {
            _enemyPoolService.UpdateEntityLight(position);

            if (Chunklet.ToChunkletPosition(_playerController.Position3I).Equals(position)) {
                _playerController.CheckCurrentItemLightLevelChanged();
            }
        }

        /// <summary>
        /// Runs when the first map build is done and finishes the loading phase: the player is
        /// enabled, the HUD is shown, and the game audio listener becomes active.
        /// </summary>
        private void MapControllerOnInitialBuildChunksCompleted() {
            _playerController.Enabled = true;
            _hudController.Show(true);
            _playerController.ResetPlayerHand();
            _audioListenerService.SwitchToGameListener();
            // Unhooked before Close, so that closing the bar here cannot reach
            // ProgressBarControllerOnClosed, which would leave the map and disconnect.
            _progressBarController.Closed -= ProgressBarControllerOnClosed;
            _progressBarController.Close();
            // On the map no screen is stacked: the bar and the menu below it leave the stack, so Back
            // from a game window does not bring them back.
            _viewStack.Clear();
            // Chat is hooked only once the map is playable, and Unsubscribe removes it again. The
            // final call tells the server that the player is active.
            _processEventService.ChatMessageReceived += ProcessEventServiceOnChatMessageReceived;
            _processEventService.ChatFailedEventReceived += ProcessEventServiceOnChatFailedEventReceived;
            _processActionService.PlayerActivatedAction();
        }

        private void MapControllerOnProgressBarValueChanged(int diff) {
            _progressBarController.ChangeProgress(diff);
        }

        /// <summary>
        /// The dialog closes in every case, so input and the HUD come back first. A positive answer
        /// hooks the three login outcomes and starts a login; negative or neutral drops the pending
        /// action; any other value throws.
        /// </summary>
        private void MediaShareActionWithoutFacebookDialogOnClosed(WindowButtonType windowButtonType) {
            _windowsService.DialogWindowController.Closed -= MediaShareActionWithoutFacebookDialogOnClosed;
            EnableInputAndHud();

            switch (windowButtonType) {
                case WindowButtonType.Positive:
                    _facebookService.FacebookLoginSucceeded += FacebookServiceOnFacebookLoginSucceeded;
                    _facebookService.FacebookLoginFailed += FacebookServiceOnFacebookLoginFailed;
                    _facebookService.FacebookAlreadyLogin += FacebookServiceOnFacebookLoginSucceeded;
                    _facebookService.Login();
                    break;

                case WindowButtonType.Negative:
                case WindowButtonType.Neutral:
                    _mediaShareService.InitiatedMediaShareAction = MediaShareAction.None;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("windowButtonType");
            }
        }

        /// <summary>
        /// The HUD and input are hidden before the capture, and MediaShareServiceOnScreenshotTaken
        /// shows them again.
        /// </summary>
        private void MediaShareServiceOnPrepareForScreenshotTaken() {
            DisableInputAndHud();
        }

        /// <summary>
        /// The screenshot is posted only when the share flag is set. Either way, the pending action
        /// is cleared and the HUD and input come back.
        /// </summary>
        private void MediaShareServiceOnScreenshotTaken(string message, Texture2D texture, bool share) {
            if (share){
               _facebookService.PostScreenshotToFacebook(texture, message);
            }
            _mediaShareService.InitiatedMediaShareAction = MediaShareAction.None;
            EnableInputAndHud();
        }

        /// <summary>
        /// Continuation of the too-many-requests message from TeleportServiceOnTeleportFailed. The
        /// HUD is shown again only after the user closes that window.
        /// </summary>
        private void MessageWindowControllerOnClosed() {
            _windowsService.MessageWindowController.Closed -= MessageWindowControllerOnClosed;
            _hudController.Show();
        }

        /// <summary>
        /// Continuation of a failed join. The cancel handler is removed before the bar closes, so
        /// only QuitGame runs, and not the leave-and-disconnect path.
        /// </summary>
        private void MessageWindowControllerOnClosedJoinMapFailed() {
            _windowsService.MessageWindowController.Closed -= MessageWindowControllerOnClosedJoinMapFailed;
            _progressBarController.Closed -= ProgressBarControllerOnClosed;
            _progressBarController.Close();
            QuitGame();
        }

        /// <summary>
        /// Reverses ProcessEventServiceOnNotificationMessage once the user has closed the server
        /// message.
        /// </summary>
        private void NotificationMessageClosed() {
            _windowsService.MessageWindowController.Closed -= NotificationMessageClosed;
            _playerController.Enabled = true;
            EnableInputAndHud();
        }

        /// <summary>
        /// Lifetime handler for a failed restore: it only closes the progress bar, removing its
        /// cancel handler first. The session-level handler added in Subscribe does the teardown.
        /// </summary>
        private void OnRestoreSessionFailed(ActionError error) {
            _progressBarController.Closed -= ProgressBarControllerOnClosed;
            _progressBarController.Close();
        }

        /// <summary>
        /// Lifetime handler: it closes the bar the same way and re-enables the Escape processing
        /// flag that ConnectionServiceOnNetworkErrorHappened cleared.
        /// </summary>
        private void OnRestoreSessionSucceeded(pUserAccountInfo userAccountInfo, bool isOnMap, long sessionSecret) {
            _progressBarController.SetProcessingEscapePressed(true);
            _progressBarController.Closed -= ProgressBarControllerOnClosed;
            _progressBarController.Close();
        }

        /// <summary>
        /// When a chunk subscription fails, the map controller resynchronises those positions with
        /// the flag false; ProcessEventServiceOnMapRejoined passes true for its list.
        /// </summary>
        private void OnSubscribeChunksFailed(ActionError actionError, List<pChunkPosition> pChunkPositions) {
            _mapController.SyncChunkPositions(pChunkPositions, false);
        }

        /// <summary>
        /// Applies changed options to a running session: it saves them, then reapplies the
        /// environment for the block at the eye position (passing true), the look radius and map
        /// rebuild, the clip distance and the texture pack.
        /// </summary>
        private void OptionsControllerOnClosed(bool skinListWasShown) {
            _optionsService.Save();
            _environmentController.UpdateSettings();
            _environmentController.ChangeEnvironmentByBlockId(_map.GetBlockData(Vector3i.Unity2MapPosition(_playerController.EyePosition)).Id, true);
            _mapController.SetLookRadius(_optionsService.Options.ChunkletLookRadius);
            _mapController.Rebuild();
            _mapController.RebuildChunklets();
            _playerController.UpdateFarClipDistance();
            _atlasResources.SetTexturePack(_optionsService.Options.TexturePack);
        }

        /// <summary>
        /// Called on each player transform change. It stores the last chunk, updates the HUD
        /// position read-out, changes the environment when the player entered another block, and
        /// sends the move to the server.
        /// </summary>
        private void PlayerControllerOnTransformChanged(Vector3 at, float yaw, float pitch, long movedAtTime, bool changedBlock, bool isLanding) {
            // The world position is converted to map block coordinates and then to a chunk. The
            // player's local position is taken relative to that chunk.
            var chunkPos = Chunk.ToChunkPosition(Vector3i.Unity2MapPosition(at));
            var playerLocalPos = Chunk.ToPlayerLocalPosition(at, chunkPos);
            _optionsService.SetLastPosition(chunkPos);

            // Only debug builds show the local and absolute positions; other builds pass null for
            // both.
            if (Debug.isDebugBuild) {
                _hudController.UpdatePositionInfo(yaw, chunkPos, _map.GetChunk(chunkPos).TTL, (Vector3i) playerLocalPos, (Vector3i) at);
            } else {
                _hudController.UpdatePositionInfo(yaw, chunkPos, _map.GetChunk(chunkPos).TTL, null, null);
            }

            // The environment is looked up again only when the move crossed a block boundary,
            // using the block at eye level, not the one at the feet.
            if (changedBlock) {
                _environmentController.ChangeEnvironmentByBlockId(_map.GetBlockData(Vector3i.Unity2MapPosition(_playerController.EyePosition)).Id);
            }
            // Both angles are scaled by the same factor and rounded before being cast to byte.
            // Example: a yaw of 1.0 becomes 40.76433 and rounds to 41.
            yaw *= 40.76433f;
            pitch *= 40.76433f;
            _processActionService.PlayerMoveAction(chunkPos, playerLocalPos, (byte) MathU.RoundToInt(yaw), (byte) MathU.RoundToInt(pitch), movedAtTime, isLanding);
        }

        /// <summary>
        /// A reported game-state problem ends the session the same way as a forced menu.
        /// </summary>
        private void ProcessActionServiceOnRequiredGameStateProblem() {
            _mapController.Destroy();
            QuitGame();
        }

        /// <summary>
        /// Only two chat errors map to a message. Any other error is logged and dropped without
        /// showing a message.
        /// </summary>
        private void ProcessEventServiceOnChatFailedEventReceived(ActionError actionError) {
            string message;

            switch (actionError) {
                case ActionError.InvalidChatMessage:
                    message = Errors.InvalidChatMessage;
                    break;

                case ActionError.BadWord:
                    message = Errors.BadWord;
                    break;

                default:
                    Logger.LogError(Logger.LogComponents.Network, "Uncaught ActionError in InstanceOnChatFailed");
                    return;
            }
            _hudController.AddSystemMessage(message);
        }

        /// <summary>
        /// The sender's name comes from the enemy pool, or from the account for the local player's
        /// own id. An unknown id is logged and the message is dropped.
        /// </summary>
        private void ProcessEventServiceOnChatMessageReceived(int playerId, string message) {
            string playerName;
            if (_enemyPoolService.EnemyPool.ContainsKey(playerId)) {
                playerName = _enemyPoolService.EnemyPool[playerId].Enemy.Name;
            } else if (playerId == _account.PlayerId) {
                playerName = _account.PlayerName;
            } else {
                Logger.LogWarning(Logger.LogComponents.Network, string.Format("Player with id: {0} is not listed in Enemies dictionary", playerId));
                return;
            }

            // The lookup runs on the event's thread, and only the HUD update is queued to the main
            // thread.
            _threadController.AddTaskToMainThread(() => {
                _hudController.AddChatMessage(playerId, playerName, message);
            });
        }

        /// <summary>
        /// Reports the error and shows a message. The session is torn down only when the message
        /// window closes, through MessageWindowControllerOnClosedJoinMapFailed.
        /// </summary>
        private void ProcessEventServiceOnJoinMapFailed(ActionError actionError) {
            global::Tools.ProblemReportSender.SendReportAProblem(string.Format("JoinMapFailed: {0}", actionError));
            _windowsService.MessageWindowController.ShowEnterRoomFailedErrorMessage();
            _windowsService.MessageWindowController.Closed += MessageWindowControllerOnClosedJoinMapFailed;
        }

        /// <summary>
        /// Sets up the joined session: enemy pool, the optional delayed ad, per-session handlers,
        /// the map at the server's position, the input rotation, and the move rate limit. It then
        /// logs the control and graphics options as two analytics events.
        /// </summary>
        private void ProcessEventServiceOnJoinMapSucceeded(pPlayerInfo playerInfo, long tick) {
            _account.MapJoined = true;
            _enemyPoolService.Initialize();
            if (AdsManager.IsFullscreenAdCachedForLocation("loading")) {
                _timer.Interval = 1000;
                _timer.Elapsed += (a, b) => {
                    _timer.Stop();
                    _threadController.AddTaskToMainThread(() => AdsManager.ShowFullscreenAd("loading"));
                };
                _timer.Start();
            }

            // As in RejoinMap, Subscribe runs before the map is initialised, so
            // InitialBuildChunksCompleted has its handler.
            Subscribe(tick);
            _mapController.Initialize(_playerController, playerInfo.position);
            _userInputService.InitializeRotationAngle(_playerController.HeadRotation);
            _mapController.AllRequestedChunksLoaded += MapControllerOnAllRequestedChunksLoaded;
            _playerController.SetMinTimeBetweenMoveActionInMilliseconds(_protocolSettings.MinTimeBetweenMoveAction);
            _playerController.UpdateFarClipDistance();
            
            // Every option is sent as its ToString text, for example a bool as "True" or "False".
            string eName = "JoinMap";
            Dictionary<string, string> joinMapOptions = new Dictionary<string, string>();
            joinMapOptions.Add("InvertYAxis", _optionsService.Options.InvertYAxis.ToString());
            joinMapOptions.Add("IsLeftHandedMode", _optionsService.Options.IsLeftHandedMode.ToString());
            joinMapOptions.Add("IsSplitControlMode", _optionsService.Options.IsSplitControlMode.ToString());
            joinMapOptions.Add("HideMovePad", _optionsService.Options.HideMovePad.ToString());
            joinMapOptions.Add("AutoJump", _optionsService.Options.AutoJump.ToString());
            joinMapOptions.Add("LockScreenOrientation", _optionsService.Options.LockScreenOrientation.ToString());
            joinMapOptions.Add("Skin", _optionsService.Options.Skin.ToString());
            joinMapOptions.Add("EveryplaySupported", Everyplay.IsRecordingSupported().ToString());
            Flurry.LogEventWithParameters(eName, joinMapOptions);
            
            eName = "JoinMapGraphicsOption";
            joinMapOptions = new Dictionary<string, string>();
            joinMapOptions.Add("EnableClouds", _optionsService.Options.EnableClouds.ToString());
            joinMapOptions.Add("DarkAreaBrightness", _optionsService.Options.DarkAreaBrightness.ToString());
            joinMapOptions.Add("ChunkletLookRadius", _optionsService.Options.ChunkletLookRadius.ToString());
            joinMapOptions.Add("DisableNight", _optionsService.Options.DisableNight.ToString());
            joinMapOptions.Add("TexturePack", _optionsService.Options.TexturePack.ToString());
            Flurry.LogEventWithParameters(eName, joinMapOptions);
        }

        /// <summary>
        /// The server confirmed the leave, so the map is destroyed and the menu is shown.
        /// ProgressBarControllerOnClosed removes this handler before its own leave to avoid a
        /// second teardown.
        /// </summary>
        private void ProcessEventServiceOnMapLeft() {
            _mapController.Destroy();
            QuitGame();
        }

        /// <summary>
        /// After a rejoin the game state returns to OnMap, and player info, rotation and
        /// environment time are reapplied. When a teleport was in progress, the chunk-loaded
        /// handler is hooked only after the forced subscribe calls back.
        /// </summary>
        private void ProcessEventServiceOnMapRejoined(pPlayerInfo playerInfo, List<pChunkPosition> pChunkPositions, long tick) {
            _processActionService.SetGameState(GameState.OnMap);
            _playerController.UpdatePlayerInfo(playerInfo);
            _userInputService.InitializeRotationAngle(_playerController.HeadRotation);
            _environmentController.Init(tick);
            if (_teleportService.IsTeleportation) {
                _teleportService.ForceSubscribe(() => {
                    _teleportService.AllRequestedChunksLoaded += TeleportServiceOnAllRequestedChunksLoaded;
                });
            }

            // true marks this as the rejoin sync of the server's chunk list, in contrast to the
            // failed-subscription sync in OnSubscribeChunksFailed.
            _mapController.SyncChunkPositions(pChunkPositions, true);
        }

        /// <summary>
        /// The block change is processed on the event's thread; only the builder's animation is
        /// queued to the main thread.
        /// </summary>
        private void ProcessEventServiceOnModifiedBlock(BlockInfo blockInfo, int playerId) {
            _blocksProcessService.ProcessModifiedBlockEvent(blockInfo);
            _threadController.AddTaskToMainThread(() => _enemyPoolService.PlayBuildAnimation(playerId));
        }

        /// <summary>
        /// A server message blocks play: the player, input and HUD are disabled until
        /// NotificationMessageClosed restores them.
        /// </summary>
        private void ProcessEventServiceOnNotificationMessage(string message) {
            _windowsService.MessageWindowController.ShowServerMessage(message);
            _windowsService.MessageWindowController.Closed += NotificationMessageClosed;
            _playerController.Enabled = false;
            DisableInputAndHud();
        }

        /// <summary>
        /// The server refused a move, so the player is put back at the position and rotation it
        /// sent.
        /// </summary>
        private void ProcessEventServiceOnPlayerMoveFailedReceived(pMapPosition pMapPosition) {
            _playerController.SetPosition(pMapPosition.ToWorldPosition());
            _playerController.SetRotation(pMapPosition.pitch, pMapPosition.yaw);
        }

        /// <summary>
        /// Same correction as for a refused move, but queued to the main thread, with rotation
        /// applied before position.
        /// </summary>
        private void ProcessEventServiceOnPositionChangedEventReceived(pMapPosition pMapPosition) {
            _threadController.AddTaskToMainThread(() => {
                                                      _playerController.SetRotation(pMapPosition.pitch, pMapPosition.yaw);
                                                      _playerController.SetPosition(pMapPosition.ToWorldPosition());
                                                  });
        }

        /// <summary>
        /// Maps each put-block error to its localised text and shows it as a system message.
        /// </summary>
        private void ProcessEventServiceOnPutBlockFailedEvent(ActionError actionError) {
            var message = string.Empty;

            switch (actionError) {
                case ActionError.PutBlockFailed:
                    message = ActionErrors.PutBlockFailed;
                    break;

                case ActionError.PutBlockDistanceExceeded:
                    message = ActionErrors.PutBlockDistanceExceeded;
                    break;

                case ActionError.SpawnZoneRestriction:
                    message = ActionErrors.SpawnZoneRestriction;
                    break;

                case ActionError.InvalidBlockIndex:
                    message = ActionErrors.InvalidBlockIndex;
                    break;

                case ActionError.InvalidBlockType:
                    message = ActionErrors.InvalidBlockType;
                    break;

                case ActionError.InvalidBlockData:
                    message = ActionErrors.InvalidBlockData;
                    break;

                case ActionError.BasementNotSpecified:
                    message = ActionErrors.BasementNotSpecified;
                    break;

                case ActionError.IllegalBlockPosition:
                    message = ActionErrors.IllegalBlockPosition;
                    break;

                case ActionError.IllegalBasement:
                    message = ActionErrors.IllegalBasement;
                    break;

                case ActionError.BlockReplacement:
                    message = ActionErrors.BlockReplacement;
                    break;

                case ActionError.ImmutableBlock:
                    message = ActionErrors.ImmutableBlock;
                    break;

                case ActionError.NonsubscribedChunk:
                    message = ActionErrors.NonsubscribedChunk;
                    break;

                case ActionError.UserNotLoggedIn:
                    message = ActionErrors.UserNotLoggedIn;
                    break;

                case ActionError.PrivateChunkPubBlockRestriction:
                    message = ActionErrors.PrivateChunkPubBlockRestriction;
                    break;
            }

            _hudController.AddSystemMessage(message);
        }

        /// <summary>
        /// Session-level handler for a failed restore: it tears the session down.
        /// </summary>
        private void ProcessEventServiceOnRestoreSessionFailed(ActionError actionError) {
            // Re-adds the Escape handler that the network-error path removed, so QuitGame's
            // Unsubscribe has it to remove.
            if (_shouldRestoreUserInputService) {
                _userInputService.EscapePressed += _hudController.UserInputServiceOnEscapePressed;
            }
            _userInputService.Disable();
            _progressBarController.Closed -= ProgressBarControllerOnClosed;
            _mapController.Destroy();
            QuitGame();
        }

        /// <summary>
        /// When the restored session is no longer on a map, the client tears down to the menu.
        /// Otherwise it waits for chunks to reload, with a spinner that says teleporting or
        /// connecting depending on the teleport service.
        /// </summary>
        private void ProcessEventServiceOnRestoreSessionSucceeded(pUserAccountInfo userAccountInfo, bool isOnMap, long sessionSecret) {
            if (!isOnMap) {
                _progressBarController.Closed -= ProgressBarControllerOnClosed;
                _mapController.Destroy();
                QuitGame();
                return;
            }
            _mapController.AllRequestedChunksLoaded += MapControllerOnAllRequestedChunksLoadedAfterRestoreSession;
            _spinnerController.Show(_teleportService.IsTeleportation ? WaitingType.Teleporting : WaitingType.Connecting);
            _playerController.SetMinTimeBetweenMoveActionInMilliseconds(_protocolSettings.MinTimeBetweenMoveAction);
        }

        /// <summary>
        /// Each tick update from the server resets the environment time.
        /// </summary>
        private void ProcessEventServiceOnUpdateTickEventReceived(long ticks) {
            _environmentController.Init(ticks);
        }

        /// <summary>
        /// Runs when the user closes the loading bar, which cancels the join. Both this handler and
        /// the MapLeft handler are removed before LeaveMap, so the server's reply cannot run
        /// QuitGame a second time.
        /// </summary>
        private void ProgressBarControllerOnClosed() {
            _progressBarController.Closed -= ProgressBarControllerOnClosed;
            _processEventService.MapLeft -= ProcessEventServiceOnMapLeft;
            _mapController.LeaveMap();
            _mapController.Destroy();
            QuitGame();
            // After QuitGame the client also disconnects. It then shows the connecting spinner
            // that QuitGame had just closed, and drops the state from MainMenu to Init.
            _connectionService.GracefulDisconnect();
            _spinnerController.Show(WaitingType.Connecting);
            _processActionService.SetGameState(GameState.Init);
        }

        /// <summary>
        /// Common teardown. StopDig runs before Unsubscribe, so a pending HoldFinish is still sent.
        /// View stacks, windows, HUD, input, enemies, environment and particles are reset, audio
        /// returns to the menu listener, and the state is set to MainMenu before the menu is shown.
        /// </summary>
        private void QuitGame() {
            AdsManager.HideAllBannerAds();
            AdsManager.ShowFullscreenAd("mainmenu");
            StopDig();
            Unsubscribe();
            _playerController.Enabled = false;
            _modalViewStack.Clear();
            _viewStack.Clear();
            _progressBarController.Close();
            // The spinner LeaveGame showed while waiting for the server.
            _spinnerController.Close();
            _hudController.Close();
            _hudController.ClearChatMessages();
            _userInputService.Disable();
            _enemyPoolService.Dispose();
            _environmentController.Disable();
            _audioListenerService.SwitchToMenuListener();
            _processActionService.SetGameState(GameState.MainMenu);
            _particleGeneratorService.Dispose();
            _mainMenuController.ShowView();
            // Restores the screen sleep that JoinMap and RejoinMap disabled, and caps the menu at
            // 30 frames per second.
            Screen.sleepTimeout = UnityEngine.SleepTimeout.SystemSetting;
            UnityEngine.Application.targetFrameRate = 30;
            _mapController.Reset();
            _optionsService.Save();
            _account.MapJoined = false;
        }

        /// <summary>
        /// Adds the handlers that belong to one session. Each of them has a matching removal in
        /// Unsubscribe. The environment is started with the server tick at the end.
        /// </summary>
        private void Subscribe(long tick) {
            _userInputService.EscapePressed += _hudController.UserInputServiceOnEscapePressed;
            _teleportService.TeleportSucceeded += TeleportServiceOnTeleportSucceeded;
            _teleportService.TeleportFailed += TeleportServiceOnTeleportFailed;
            _processEventService.ModifiedBlock += ProcessEventServiceOnModifiedBlock;
            _processEventService.SubscribeChunksFailed += OnSubscribeChunksFailed;
            _processEventService.PlayerMoveFailedReceived += ProcessEventServiceOnPlayerMoveFailedReceived;
            _processEventService.PositionChangedEventReceived += ProcessEventServiceOnPositionChangedEventReceived;
            _processEventService.RestoreSessionFailed += ProcessEventServiceOnRestoreSessionFailed;
            _processEventService.RestoreSessionSucceeded += ProcessEventServiceOnRestoreSessionSucceeded;
            _processEventService.MapRejoined += ProcessEventServiceOnMapRejoined;
            _processEventService.MapLeft += ProcessEventServiceOnMapLeft;
            _processEventService.LeaveMapFailed += ProcessEventServiceOnLeaveMapFailed;
            // NotificationMessage is removed in Unsubscribe like the other per-session handlers.
            _processEventService.NotificationMessage += ProcessEventServiceOnNotificationMessage;

            // Movement input is wired straight to the player controller. FlyModeSet has a second
            // handler that saves the flying state in the options.
            _userInputService.Move += _playerController.Move;
            _userInputService.SneakModeSet += _playerController.SneakModeSet;
            _userInputService.FlyModeSet += _playerController.FlyModeSet;
            _userInputService.FlyModeSet += UserInputServiceOnFlyModeSet;
            _userInputService.Look += _playerController.Look;
            _userInputService.FlyDown += _playerController.FlyDown;
            _userInputService.FlyUp += _playerController.FlyUp;
            _playerController.TransformChanged += PlayerControllerOnTransformChanged;

            _mapController.InitialBuildChunksCompleted += MapControllerOnInitialBuildChunksCompleted;

            // Multicast handlers run in the order they were added. A finished dig first tells the
            // input service, then sends HoldFinish; on DigStop the block controller stops digging
            // before HoldFinish is sent.
            _blockInteractionController.DigFinished += _userInputService.FinishDig;
            _blockInteractionController.DigFinished += BlockInteractionControllerOnDigFinished;
            _userInputService.DigStart += _blockInteractionController.DigStart;
            _blockInteractionController.DigStarted += BlockInteractionControllerOnDigStarted;
            _userInputService.Dig += UserInputServiceOnDig;
            _userInputService.DigStop += _blockInteractionController.DigStop;
            _userInputService.DigStop += UserInputServiceOnDigStop;
            _userInputService.Select += _blockInteractionController.HighlightBlock;
            _blockInteractionController.Selected += BlockInteractionControllerOnSelected;

            _userInputService.Build += UserInputServiceOnBuild;

            _optionsController.Closed += OptionsControllerOnClosed;

            _mainMenuController.ShowedViewForcibly += MainMenuControllerOnShowedViewForcibly;

            _connectionService.ConnectingInterrupted += ConnectionServiceOnConnectingInterrupted;

            // The HUD state handler is added here, so HUD changes before a session starts do not
            // touch the particles or enemies.
            _hudController.HudControllerStateChanged += HudControllerOnHudControllerStateChanged;

            _optionsService.ChangeSkinSucceeded += OptionsServiceOnChangeSkinSucceeded;

            _processActionService.RequiredGameStateProblem += ProcessActionServiceOnRequiredGameStateProblem;

            // Remote logout is watched only during a session; outside one, there is no map to tear
            // down.
            _accountController.RemoteLogout += AccountControllerOnRemoteLogout;

            _environmentController.Init(tick);
        }

        /// <summary>
        /// A successful skin change updates the player's skin.
        /// </summary>
        private void OptionsServiceOnChangeSkinSucceeded() {
            _playerController.UpdateSkin();
        }

        /// <summary>
        /// Reports the failure and returns to the menu.
        /// </summary>
        private void ProcessEventServiceOnLeaveMapFailed(ActionError actionError) {
            global::Tools.ProblemReportSender.SendReportAProblem(string.Format("LeaveMapFailed: {0}", actionError));
            QuitGame();
        }

        /// <summary>
        /// FirstChunkLoaded starts the subscription of the remaining chunks. AllChunkLoaded
        /// finishes the teleport on the main thread: it ends the spinner interrupt, rebuilds the
        /// chunklets, re-enables the player and HUD, removes this handler and tells the service the
        /// teleport is done. NotAllChunksLoaded is not accepted here and throws.
        /// </summary>
        private void TeleportServiceOnAllRequestedChunksLoaded(TeleportChunkLoadState teleportChunkLoadState) {
            switch (teleportChunkLoadState) {
                case TeleportChunkLoadState.FirstChunkLoaded:
                    _mapController.SubscribeChunksAfterTeleport();
                    break;

                case TeleportChunkLoadState.AllChunkLoaded:
                    _threadController.AddTaskToMainThread(() => {
                                                              _connectionService.ProcessSpinnerInterrupt(false);
                                                              _spinnerController.Close();
                                                              _mapController.RebuildChunklets();
                                                              _playerController.Enabled = true;
                                                              _hudController.Show();
                                                              _teleportService.AllRequestedChunksLoaded -= TeleportServiceOnAllRequestedChunksLoaded;
                                                              _teleportService.FinishTeleport();

                                                          });
                    break;

                case TeleportChunkLoadState.NotAllChunksLoaded:
                    throw new NotSupportedException("teleportChunkLoadState");

                default:
                    throw new ArgumentOutOfRangeException("teleportChunkLoadState");
            }
        }

        /// <summary>
        /// The spinner interrupt ends on every failure. Most errors show the HUD with a message.
        /// Too many requests opens a modal instead, and the HUD comes back when it closes.
        /// </summary>
        private void TeleportServiceOnTeleportFailed(ActionError actionError) {
            _connectionService.ProcessSpinnerInterrupt(false);
            switch (actionError) {
                case ActionError.InvalidPlayerPosition:
                    _hudController.Show();
                    _hudController.AddSystemMessage(Planet.Enums.LangResources.ActionErrors.InvalidPlayerPosition);
                    break;

                case ActionError.InvalidRequest:
                    _hudController.Show();
                    _hudController.AddSystemMessage(Planet.Enums.LangResources.ActionErrors.InvalidRequest);
                    break;

                case ActionError.TooManyRequests:
                    _windowsService.MessageWindowController.ShowTooManyRequestsErrorMessage();
                    _windowsService.MessageWindowController.Closed += MessageWindowControllerOnClosed;
                    break;

                case ActionError.InvalidTeleportationPosition:
                    _hudController.Show();
                    _hudController.AddSystemMessage(Planet.Enums.LangResources.ActionErrors.InvalidTeleportPosition);
                    break;

                default:
                    _hudController.Show();
                    Logger.LogError(Logger.LogComponents.Network, "Uncaught error code: " + actionError);
                    break;
            }
        }

        /// <summary>
        /// Moves the player to the server's position with the player frozen, and then waits for
        /// chunks.
        /// </summary>
        private void TeleportServiceOnTeleportSucceeded(pMapPosition playerPosition) {
            _mapController.EnableChunkletsRenderer(true);
            AdsManager.ShowFullscreenAd("teleport");
            // The chunk is read before SetPosition, so the old and new chunks can be compared.
            // When they are the same, its chunks may already be loaded and are checked at once;
            // otherwise the new chunk is subscribed, and the loaded handler is hooked in the
            // callback.
            var chunkPos = _playerController.ChunkPosition;
            _playerController.SetPosition(playerPosition.ToWorldPosition());
            _playerController.SetRotation(playerPosition.pitch, playerPosition.yaw);
            _userInputService.InitializeRotationAngle(_playerController.HeadRotation);
            _playerController.Enabled = false;
            _optionsService.SetLastPosition(_playerController.ChunkPosition);
            if (chunkPos == _playerController.ChunkPosition) {
                _teleportService.AllRequestedChunksLoaded += TeleportServiceOnAllRequestedChunksLoaded;
                _mapController.CheckWhetherAllRequestedChunksLoaded();
            } else {
                _mapController.SubscribeChunk(_playerController.ChunkPosition, () => _teleportService.AllRequestedChunksLoaded += TeleportServiceOnAllRequestedChunksLoaded);
            }
        }

        /// <summary>
        /// Removes everything Subscribe added, and also the handlers added elsewhere during a
        /// session: both map chunk-loaded variants, the teleport chunk-loaded handler and the chat
        /// handlers.
        /// </summary>
        private void Unsubscribe() {
            _userInputService.EscapePressed -= _hudController.UserInputServiceOnEscapePressed;
            _teleportService.TeleportSucceeded -= TeleportServiceOnTeleportSucceeded;
            _teleportService.TeleportFailed -= TeleportServiceOnTeleportFailed;
            _teleportService.AllRequestedChunksLoaded -= TeleportServiceOnAllRequestedChunksLoaded;
            _mapController.AllRequestedChunksLoaded -= MapControllerOnAllRequestedChunksLoadedAfterRestoreSession;
            _mapController.AllRequestedChunksLoaded -= MapControllerOnAllRequestedChunksLoaded;
            _processEventService.ModifiedBlock -= ProcessEventServiceOnModifiedBlock;
            _processEventService.SubscribeChunksFailed -= OnSubscribeChunksFailed;
            _processEventService.PlayerMoveFailedReceived -= ProcessEventServiceOnPlayerMoveFailedReceived;
            _processEventService.PositionChangedEventReceived -= ProcessEventServiceOnPositionChangedEventReceived;
            _processEventService.RestoreSessionFailed -= ProcessEventServiceOnRestoreSessionFailed;
            _processEventService.RestoreSessionSucceeded -= ProcessEventServiceOnRestoreSessionSucceeded;
            _processEventService.MapRejoined -= ProcessEventServiceOnMapRejoined;
            _processEventService.MapLeft -= ProcessEventServiceOnMapLeft;
            _processEventService.LeaveMapFailed -= ProcessEventServiceOnLeaveMapFailed;
            _processEventService.NotificationMessage -= ProcessEventServiceOnNotificationMessage;

            _playerController.TransformChanged -= PlayerControllerOnTransformChanged;

            _mapController.InitialBuildChunksCompleted -= MapControllerOnInitialBuildChunksCompleted;

            _blockInteractionController.DigFinished -= _userInputService.FinishDig;
            _blockInteractionController.DigFinished -= BlockInteractionControllerOnDigFinished;
            _userInputService.Move -= _playerController.Move;
            _userInputService.SneakModeSet -= _playerController.SneakModeSet;
            _userInputService.FlyModeSet -= _playerController.FlyModeSet;
            _userInputService.FlyModeSet -= UserInputServiceOnFlyModeSet;
            _userInputService.Look -= _playerController.Look;
            _userInputService.FlyDown -= _playerController.FlyDown;
            _userInputService.FlyUp -= _playerController.FlyUp;
            _userInputService.DigStart -= _blockInteractionController.DigStart;
            _blockInteractionController.DigStarted -= BlockInteractionControllerOnDigStarted;
            _userInputService.Dig -= UserInputServiceOnDig;
            _userInputService.DigStop -= _blockInteractionController.DigStop;
            _userInputService.DigStop -= UserInputServiceOnDigStop;
            _userInputService.Select -= _blockInteractionController.HighlightBlock;
            _blockInteractionController.Selected -= BlockInteractionControllerOnSelected;

            _userInputService.Build -= UserInputServiceOnBuild;

            _optionsController.Closed -= OptionsControllerOnClosed;

            _mainMenuController.ShowedViewForcibly -= MainMenuControllerOnShowedViewForcibly;

            _processEventService.ChatMessageReceived -= ProcessEventServiceOnChatMessageReceived;
            _processEventService.ChatFailedEventReceived -= ProcessEventServiceOnChatFailedEventReceived;

            _connectionService.ConnectingInterrupted -= ConnectionServiceOnConnectingInterrupted;

            _hudController.HudControllerStateChanged -= HudControllerOnHudControllerStateChanged;
            _processActionService.RequiredGameStateProblem -= ProcessActionServiceOnRequiredGameStateProblem;
            _optionsService.ChangeSkinSucceeded -= OptionsServiceOnChangeSkinSucceeded;

            _accountController.RemoteLogout -= AccountControllerOnRemoteLogout;
        }

        /// <summary>
        /// Building ends any dig hold first. A spawn-zone or rented-chunk refusal becomes a system
        /// message; other results show nothing.
        /// </summary>
        private void UserInputServiceOnBuild(Vector2 fingerPosition) {
            StopDig();
            var result = _blockInteractionController.Build(fingerPosition);
            switch (result) {
                case ProcessBlockResult.SpawnZone:
                    _hudController.AddSystemMessage(Planet.Enums.LangResources.ActionErrors.SpawnZoneRestriction);
                    break;
                case ProcessBlockResult.RentChunk:
                    _hudController.AddSystemMessage(Planet.Enums.LangResources.ActionErrors.ModifyRentChunkRestriction);
                    break;
            }
        }

        /// <summary>
        /// Digging reports the same two refusals as building, but does not stop the current hold.
        /// </summary>
        private void UserInputServiceOnDig(Vector2 fingerPosition, DigEventArgs digEventArgs) {
            var result = _blockInteractionController.TryRemoveBlock(fingerPosition, digEventArgs);
            switch (result) {
                case ProcessBlockResult.SpawnZone:
                    _hudController.AddSystemMessage(Planet.Enums.LangResources.ActionErrors.SpawnZoneRestriction);
                    break;
                case ProcessBlockResult.RentChunk:
                    _hudController.AddSystemMessage(Planet.Enums.LangResources.ActionErrors.ModifyRentChunkRestriction);
                    break;
            }
        }

        private void UserInputServiceOnDigStop() {
            StopDig();
        }

        /// <summary>
        /// Clearing the flag after sending keeps HoldFinish to one per hold, even when DigFinished
        /// and DigStop both arrive.
        /// </summary>
        private void StopDig() {
            if (_processingDigStop) {
                _processActionService.HandAction(ActionType.HoldFinish, 0);
                _processingDigStop = false;
            }
        }

        private void UserInputServiceOnFlyModeSet(bool isFlying) {
            _optionsService.SetIsFlying(isFlying);
        }

        /// <summary>
        /// Removes itself, so the HUD's dead areas and hotbar size are applied once, and then
        /// counts as one of the two readiness signals.
        /// </summary>
        private void HUDControllerOnReady() {
            _hudController.Ready -= HUDControllerOnReady;
            _userInputService.SetDeadAreas(_hudController.DeadAreas);
            _playerController.InitInventory(_hudController.HotBarSize);
            CheckEnableInput();
        }

        /// <summary>
        /// Removes itself, so it counts once toward enabling input.
        /// </summary>
        private void UserInputServiceOnReady() {
            _userInputService.Ready -= UserInputServiceOnReady;
            CheckEnableInput();
        }
    }
}
