/*
 * Coordinates the in-game HUD: it wires the position bar, top buttons, toolbox, chat and system
 * message windows, media share and debug panel, and opens the modal windows (game menu, map,
 * players list, teleport, options, store, chat input) on demand. Sub-controllers report readiness
 * through Ready events. Their bits collect in _readyFlags, and once all four are set the system
 * messages window is initialized and Ready is raised. Show and Close toggle the toolbox and main
 * views, and most modal windows are opened with the HUD hidden. Each window's Closed handler
 * unsubscribes itself and then either calls Show again or raises an outward event such as a
 * teleport, a chat message or quit. _processingEscapePressed marks whether the main views are up.
 * It gates Escape handling and stops ShowMainViews from running twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Planet.Ads;
using Planet.Controller.Audio;
using Planet.Controller.Entity;
using Planet.Controller.Game.DebugPanel;
using Planet.Controller.Game.GameMenu;
using Planet.Controller.Game.HUD.ChatMessagesWindow;
using Planet.Controller.Game.HUD.MediaShare;
using Planet.Controller.Game.HUD.PositionInfo;
using Planet.Controller.Game.HUD.SystemMessagesWindow;
using Planet.Controller.Game.HUD.TopButtons;
using Planet.Controller.Game.Toolbox;
using Planet.Controller.Game.Windows.MapWindow;
using Planet.Controller.Game.Windows.PlayersList;
using Planet.Controller.Game.Windows.TeleportToPlayerWindow;
using Planet.Controller.MainMenu.Options;
using Planet.Controller.Shared.CloseAdsButton;
using Planet.Controller.Shared.Windows.ChatInputWindow;
using Planet.Controller.Store;
using Planet.Enums;
using static Planet.Enums.LangResources;
using Planet.Enums.View;
using Planet.Enums.View.Store;
using Planet.Model.Options;
using Planet.Service.EnemyPool;
using Planet.Service.ModalWindowsService;
using Planet.Service.Store;
using Planet.Service.UserInput;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using Planet.View.Game.HUD.Controls;
using Planet.View.Game.HUD.MediaShare;
using Planet.View.Shared.ToolButton;
using Uniject;
using UnityEngine;
using Logger = Planet.Tools.Logger;

namespace Planet.Controller.Game.HUD
{
    // ReSharper disable once InconsistentNaming
    public sealed class HUDController : IHUDController
    {
        /// <summary>
        /// Each bit stands for one HUD component that has raised its Ready event, and
        /// HUDComponentOnReady compares the accumulated value against All. The user input service
        /// has no bit here.
        /// </summary>
        [Flags]
        private enum ReadyFlags
        {
            None = 0,
            PositionInfo = 1,
            Chat = 4,
            Toolbox = 8,
            MediaShare = 16,

            /// <summary>
            /// 1 | 4 | 8 | 16 = 29, so all four components must report before the HUD counts as
            /// ready.
            /// </summary>
            All = PositionInfo | Chat | Toolbox | MediaShare
        }

        #region private fields

        private readonly IAccount _account;
        private readonly IAudioController _audioController;
        private readonly IChatMessagesWindowController _chatMessagesWindowController;
        private readonly IControlsView _controlsView;
        private readonly IDebugPanelController _debugPanelController;
        private readonly IFactory<IEnemyPoolService> _enemyPoolServiceFactory;
        private readonly IOptions _options;
        private readonly IPositionInfoController _positionInfoController;
        private readonly ISystemMessagesWindowController _systemMessagesWindowController;
        private readonly IToolboxController _toolboxController;
        private readonly ITopButtonsController _topButtonsController;
        private readonly IUserInputService _userInputService;
        private readonly IViewControllerFactory _viewControllerFactory;
        private readonly IWindowsService _windowsService;
        private readonly IPlayerController _playerController;
        private readonly ICloseAdsButtonController _closeAdsButtonController;

        /// <summary>
        /// This field and the other window controller fields below stay null until their lazy
        /// property is first read.
        /// </summary>
        private IChatInputWindowController _chatInputWindowController;
        /// <summary>
        /// UpdatePositionInfo sets this. The map window opens at this chunk, and a map selection
        /// equal to it re-shows the HUD instead of teleporting.
        /// </summary>
        private Vector2i _currentChunkPosition;
        private IEnemyPoolService _enemyPoolService;
        private IGameMenuController _gameMenuController;
        private IMapWindowController _mapWindowController;
        private IOptionsController _optionsController;
        private IPlayersListWindowController _playersListWindowController;
        private ITeleportToPlayerWindowController _teleportToPlayerWindowController;
        /// <summary>
        /// Component Ready handlers OR their bits into this value, and no code clears it.
        /// </summary>
        private ReadyFlags _readyFlags;

        /// <summary>
        /// Holds the offset last applied by SetTopElementsOffset. It starts at 0, so a first call
        /// with offset 0 returns without touching any view.
        /// </summary>
        private int _lastOffset;
        /// <summary>
        /// True only between ShowMainViews and CloseMainViews. While it is false, Escape is ignored
        /// and ShowMainViews is allowed to run.
        /// </summary>
        private bool _processingEscapePressed;
        private readonly IMediaShareController _mediaShareController;
        private readonly IStoreService _storeService;

        #endregion

        /// <summary>
        /// Only stores dependencies and subscribes to sub-controller events, so nothing is shown
        /// until Show is called. The close-ads button is the one view controller created here
        /// rather than lazily.
        /// </summary>
        public HUDController(IViewControllerFactory viewControllerFactory,
            IPositionInfoController positionInfoController,
            IUserInputService userInputService,
            ITopButtonsController topButtonsController, IToolboxController toolboxController,
            IChatMessagesWindowController chatMessagesWindowController,
            ISystemMessagesWindowController systemMessagesWindowController, IControlsView controlsView,
            IFactory<IEnemyPoolService> enemyPoolServiceFactory,
            IAccount account, IOptions options, IWindowsService windowsService,
            IDebugPanelController debugPanelController, IAudioController audioController,
            IMediaShareController mediaShareController, IStoreService storeService,
            IPlayerController playerController)
        {
            _playerController = playerController;
            _options = options;
            _windowsService = windowsService;
            _debugPanelController = debugPanelController;
            _audioController = audioController;
            _mediaShareController = mediaShareController;
            _storeService = storeService;

            _viewControllerFactory = viewControllerFactory;
            _userInputService = userInputService;
            _positionInfoController = positionInfoController;
            _topButtonsController = topButtonsController;
            _toolboxController = toolboxController;
            _chatMessagesWindowController = chatMessagesWindowController;
            _systemMessagesWindowController = systemMessagesWindowController;
            _enemyPoolServiceFactory = enemyPoolServiceFactory;
            _account = account;
            _controlsView = controlsView;

            //position bar
            _positionInfoController.PositionBarClick += PositionInfoOnPositionBarClick;
            _positionInfoController.TeleportButtonClick += PositionInfoControllerOnTeleportButtonClick;

            //top buttons
            _topButtonsController.ButtonClick += TopButtonsViewOnButtonClick;

            _toolboxController.WindowStateChanged += ToolboxControllerOnWindowStateChanged;
            _toolboxController.ToolButtonClicked += ToolboxControllerOnToolButtonClicked;

            // Tablet scaling: an iOS tablet enlarges the input area (1.5), the movepad (1.5) and
            // the toolbox (1.6). An Android tablet enlarges only the movepad (1.5), and other
            // platforms keep every scale at 1.
            if (DeviceInfo.IsTablet)
            {
                var userInputScale = 1f;
                var movepadScale = 1f;
                var toolboxScale = 1f;
                switch (DeviceInfo.Platform)
                {
                    case DeviceInfo.PlatformType.iOS:
                        userInputScale = 1.5f;
                        movepadScale = 1.5f;
                        toolboxScale = 1.6f;
                        break;
                    case DeviceInfo.PlatformType.Android:
                        movepadScale = 1.5f;
                        break;
                }
                toolboxController.SetScale(toolboxScale);
                userInputService.SetScale(userInputScale, movepadScale);
            }
            //subscribe for components ready
            _chatMessagesWindowController.Ready += ChatMessagesWindowControllerOnReady;
            _toolboxController.Ready += ToolboxControllerOnReady;
            _positionInfoController.Ready += PositionInfoControllerOnReady;
            _mediaShareController.Ready += MediaShareControllerOnReady;

            //user input
            _userInputService.Ready += UserInputServiceOnReady;
            _userInputService.UserInputStateChanged += UserInputServiceOnUserInputStateChanged;
            // When the chat window reports its area shrank, the chat window is toggled through
            // ToggleChatMessageWindow, so the top button and dead area stay in sync.
            _chatMessagesWindowController.ViewAreaShrunk += ChatMessagesWindowControllerOnViewAreaShrunk;

            _mediaShareController.ActionPerformed += MediaShareControllerOnActionPerformed;

            // The close-ads button is created only when Remove Ads has not been bought and the
            // exchange is offered. Otherwise _closeAdsButtonController stays null.
            if (!storeService.RemoveAdsPurchased && _storeService.RemoveAdsExchangeAvailable)
            {
                _closeAdsButtonController = _viewControllerFactory.CreateCloseAdsButtonController();
                _closeAdsButtonController.Clicked += CloseAdsButtonControllerOnClicked;
            }
        }

        #region IHUDController

        public event Action<string> ChatMessageSent;
        public event Action Closed;
        public event Action QuitMenuItemPressed;
        public event Action Ready;
        public event Action<bool> UserInputStateChanged;
        public event Action TeleportToSpawn;
        public event Action<Vector2i> TeleportToChunk;
        public event Action<long> TeleportToPlayer;

        #region Toolbox

        public event Action<IToolButton> ToolButtonClicked;

        #endregion

        public event Action<MediaShareAction> MediaShareActionPerformed;

        public event Action<bool> HudControllerStateChanged;

        #region IHUDController's methods and properties

        /// <summary>
        /// The banner ad offset equals the position bar height, which places banners just below
        /// that bar.
        /// </summary>
        public int BannerAdsVerticalOffset { get { return _positionInfoController.BarHeight; } }

        /// <summary>
        /// Builds a new list on every read: one rect each from chat, position info, toolbox and
        /// media share, plus every rect from the top buttons.
        /// ChatMessagesWindowControllerOnResizing passes it to the user input service.
        /// </summary>
        public List<Rect> DeadAreas
        {
            get
            {
                var deadAreas = new List<Rect>
                {
                    _chatMessagesWindowController.DeadArea,
                    _positionInfoController.DeadArea,
                    _toolboxController.DeadArea,
                    _mediaShareController.DeadArea
                };
                deadAreas.AddRange(_topButtonsController.DeadAreas);
                return deadAreas;
            }
        }

        /// <summary>
        /// Stays 0 until the toolbox raises Ready, and is then copied from the toolbox controller.
        /// </summary>
        public int HotBarSize { get; private set; }

        public void AddChatMessage(int playerId, string name, string message)
        {
            _chatMessagesWindowController.Add(playerId, name, message);
        }

        public void AddSystemMessage(string message)
        {
            // Messages without an explicit color are shown in yellow.
            _systemMessagesWindowController.Add(message, Color.yellow);
        }

        public void AddSystemMessage(string message, Color color)
        {
            _systemMessagesWindowController.Add(message, color);
        }

        /// <summary>
        /// Raises HudControllerStateChanged(false) before hiding anything. CloseMainViews then
        /// raises Closed after every main view is hidden.
        /// </summary>
        public void Close()
        {
            OnHudControllerStateChanged(false);
            _toolboxController.Close();
            CloseMainViews();

        }

        /// <summary>
        /// Copies the delegate to a local first, so a handler removed between the null check and
        /// the call cannot cause a null invocation. The other On* raisers below follow the same
        /// pattern.
        /// </summary>
        private void OnHudControllerStateChanged(bool enable)
        {
            var h = HudControllerStateChanged;
            if (h != null)
                h(enable);
        }

        /// <summary>
        /// With initialize set to true, options are applied, the toolbox is reset and the chat
        /// bounds are computed before anything is shown. Initialize also adds another
        /// MessageClicked subscription on every such call.
        /// </summary>
        public void Show(bool initialize = false)
        {
            OnHudControllerStateChanged(true);
            if (initialize)
                Initialize();
            _toolboxController.Show();
            ShowMainViews();
        }

        /// <summary>
        /// yaw is turned into a cardinal direction string, and ttl is read as milliseconds (90000
        /// becomes a TimeSpan of 1.5 minutes). The chunk is remembered for the map and teleport
        /// logic.
        /// </summary>
        public void UpdatePositionInfo(float yaw, Vector2i chunkPosition, long ttl,
            Vector3i? localPosition = null, Vector3i? worldPosition = null)
        {
            _currentChunkPosition = chunkPosition;
            _positionInfoController.UpdatePositionInfo(
                yaw.GetCardinalDirectionByRotation().ToString(), chunkPosition, TimeSpan.FromMilliseconds(ttl),
                localPosition, worldPosition);
        }

        public void EnableRecordingVideo()
        {
            _mediaShareController.EnableRecordingVideo();
        }

        public void ResetVideoRecording()
        {
            _mediaShareController.ResetVideoRecording();
        }

        #endregion

        #endregion

        #region private properties

        /// <summary>
        /// Lazy getter: the controller is created on first access and the same instance is reused
        /// afterwards. Handlers subscribed to it therefore stay attached until they are removed
        /// explicitly, which is why each Closed handler unsubscribes itself.
        /// </summary>
        private IChatInputWindowController ChatInputWindowController
        {
            get
            {
                return _chatInputWindowController ??
                       (_chatInputWindowController = _viewControllerFactory.CreateChatInputWindowController());
            }
        }

        private IStoreController _storeController;

        private IStoreController StoreController
        {
            get
            {
                return _storeController ??
                       (_storeController = _viewControllerFactory.CreateStoreController());
            }
        }

        private IEnemyPoolService EnemyPoolService
        {
            get
            {
                return _enemyPoolService ?? (_enemyPoolService = _enemyPoolServiceFactory.Create());
            }
        }

        private IGameMenuController GameMenuController
        {
            get
            {
                return _gameMenuController ??
                       (_gameMenuController = _viewControllerFactory.CreateGameMenuController());
            }
        }

        private IMapWindowController MapWindowController
        {
            get
            {
                return _mapWindowController ??
                       (_mapWindowController = _viewControllerFactory.CreateMapViewController());
            }
        }

        private IOptionsController OptionsController
        {
            get
            {
                return _optionsController ?? (_optionsController = _viewControllerFactory.CreateOptionsController());
            }
        }

        private IPlayersListWindowController PlayersListWindowController
        {
            get
            {
                return _playersListWindowController ??
                       (_playersListWindowController = _viewControllerFactory.CreatePlayersListViewController());
            }
        }

        private ITeleportToPlayerWindowController TeleportToPlayerWindowController
        {
            get
            {
                return _teleportToPlayerWindowController ??
                       (_teleportToPlayerWindowController = _viewControllerFactory.CreateTeleportToPlayerWindowController());
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Detaches Resizing first, so resizing no longer drives input or toolbox while hidden.
        /// Clearing _processingEscapePressed lets a later ShowMainViews run and makes Escape a
        /// no-op.
        /// </summary>
        private void CloseMainViews()
        {
            _chatMessagesWindowController.Resizing -= ChatMessagesWindowControllerOnResizing;
            _processingEscapePressed = false;
            _topButtonsController.Close();
            _positionInfoController.Close();
            _chatMessagesWindowController.Close();
            _systemMessagesWindowController.Close();
            _debugPanelController.Close();
            _mediaShareController.Close();
            if (Closed != null)
                Closed.Invoke();
        }

        /// <summary>
        /// Runs after every component Ready. It acts only when the flags equal All exactly, and a
        /// repeat Ready after that point runs this block again.
        /// </summary>
        private void HUDComponentOnReady()
        {
            if (_readyFlags == ReadyFlags.All)
            {
                _systemMessagesWindowController.Initialize(2, 1,
                    5,
                    UIWidget.Pivot.Center);

                OnReady();
            }
        }

        /// <summary>
        /// Applies options and resets the toolbox, then derives the chat window's bounds from the
        /// chat buttons background, the controls widget and the joystick size.
        /// </summary>
        private void Initialize()
        {
            OptionsInitialize();
            _toolboxController.Reset();

            //calculate chat bounds
            var topLeftCorner = _topButtonsController.ChatButtonsBackground;
            // Half the NGUI screen width, floored before the integer division. A width of 1025.7
            // gives 1025 / 2 = 512.
            var startX = Tools.Tools.NGUIScreenResolution.x.FloorToInt() / 2;
            // Converts the background's world position to a screen y, scales it by NGUIScreenRatio
            // into NGUI units, then adds half its height to reach its top edge.
            var topY = topLeftCorner.anchorCamera.WorldToScreenPoint(topLeftCorner.transform.position).y *
                       Tools.Tools.NGUIScreenRatio + topLeftCorner.height / 2f;
            // Screen width minus the controls widget width and the absolute right anchor offset.
            // For example, 1024 - 200 - |-20| = 804.
            var maxX = (Tools.Tools.NGUIScreenResolution.x - _controlsView.Widget.width -
                        UnityEngine.Mathf.Abs(_controlsView.Widget.rightAnchor.absolute)).FloorToInt();
            // One background height below that top edge.
            var maxY = (topY - topLeftCorner.height).FloorToInt();

            // Subtracts the joystick height corrected by its local scale, then divides by
            // NGUIScreenRatio, which reverses the multiplication used for topY. For example, maxY
            // 600, size 150 and scale 1.5 give 600 - 100 = 500, and with a ratio of 2 that becomes
            // 250.
            var realMaxY =
                ((maxY - _controlsView.Joystick.Size.y / _controlsView.Joystick.Transform.localScale.y) /
                 Tools.Tools.NGUIScreenRatio).FloorToInt();

            _chatMessagesWindowController.Initialize(startX,
                Mathf.CeilToInt(_controlsView.Joystick.Size.x),
                new Vector2(maxX, maxY), realMaxY,
                UIWidget.Pivot.Left,
                topLeftCorner);

            _chatMessagesWindowController.MessageClicked += ChatMessagesWindowControllerOnMessageClicked;
        }

        /// <summary>
        /// Left-hand mode is applied here only once every component is ready. Before that,
        /// ToolboxControllerOnReady applies it.
        /// </summary>
        private void OptionsInitialize()
        {
            _userInputService.SetJoystickVisibility(!_options.HideMovePad);
            _userInputService.SetSplitControlMode(_options.IsSplitControlMode);
            _controlsView.EnableCross(_options.IsSplitControlMode);
            if (_readyFlags == ReadyFlags.All)
                SetLeftHandMode();
        }

        /// <summary>
        /// Both map handlers are removed because the map closes through this path. The HUD stays
        /// hidden, and whoever handles TeleportToSpawn takes over.
        /// </summary>
        private void MapWindowControllerOnHomeButtonClick()
        {
            MapWindowController.Closed -= MapWindowControllerOnClosed;
            MapWindowController.HomeButtonClick -= MapWindowControllerOnHomeButtonClick;

            Close();
            Flurry.LogEvent("TeleportToSpawn");
            OnTeleportToSpawn();
        }

        /// <summary>
        /// First throws InvalidOperationException when the store lists no REMOVE_ADS exchange.
        /// </summary>
        private void CloseAdsButtonControllerOnClicked()
        {
            var removeAdsExchange = _storeService.Exchanges.First(i => i.Type == protocol.ExchangeType.REMOVE_ADS);
            // If the exchange is already purchased, the button and all banner ads are hidden, an
            // error is logged and the HUD stays visible.
            if (removeAdsExchange.Purchased)
            {
                _closeAdsButtonController.Close();
                AdsManager.HideAllBannerAds();
                Logger.LogError(Tools.Logger.LogComponents.Store, "'Remove Ads' is already purchased! This shouldn't happen ©");
                return;
            }
            // Hides the HUD while the store shows this exchange. StoreControllerOnClosed brings
            // the HUD back.
            Close();
            StoreController.Closed += StoreControllerOnClosed;
            StoreController.Show(removeAdsExchange);
        }

        /// <summary>
        /// When the skin list was shown, the store flow is still running. The handler stays
        /// subscribed and the HUD stays hidden until a later close.
        /// </summary>
        private void StoreControllerOnClosed(bool skinListWasShown)
        {
            if (skinListWasShown) return;
            StoreController.Closed -= StoreControllerOnClosed;
            Show();
        }

        private void UserInputServiceOnUserInputStateChanged(bool state)
        {
            if (UserInputStateChanged != null)
                UserInputStateChanged.Invoke(state);
        }

        public void ClearChatMessages()
        {
            _chatMessagesWindowController.ClearChat();
        }

        /// <summary>
        /// With realPixels set, the offset is scaled by NGUIScreenRatio and rounded up, so 25 with
        /// a ratio of 1.5 becomes 38. The position bar and top buttons always get the same value.
        /// </summary>
        public void SetTopElementsOffset(int offset = 50, bool realPixels = false)
        {
            if (_lastOffset == offset)
                return;
            if (realPixels)
                offset = (offset*Tools.Tools.NGUIScreenRatio).CeilToInt();
            _positionInfoController.SetOffset(offset);
            _topButtonsController.SetOffset(offset);
            _lastOffset = offset;
        }

        /// <summary>
        /// Opens the game menu only while the main views are shown. Escape presses while a window
        /// is open are ignored here.
        /// </summary>
        public void UserInputServiceOnEscapePressed()
        {
            if (_processingEscapePressed)
                ShowGameMenu();
        }

        /// <summary>
        /// The HUD is re-shown for every button type. Only a Positive close with a non-blank
        /// message continues, and the message is sent with its color's hex string prepended.
        /// </summary>
        private void ChatInputWindowControllerOnClosed(WindowButtonType windowButtonType, string message, Color color)
        {
            ChatInputWindowController.Closed -= ChatInputWindowControllerOnClosed;
            Show();
            if (windowButtonType != WindowButtonType.Positive) return;
            if (message == null || message.Trim() == string.Empty)
                return;
            message = color.ToHex() + message;
            Flurry.LogEvent("ChatMessageSent");
            OnChatMessageSent(message);
        }

        /// <summary>
        /// Clicks on the local player's own messages are ignored. A player in the enemy pool opens
        /// the teleport window with full info and chunk, and any other player opens it with only id
        /// and name.
        /// </summary>
        private void ChatMessagesWindowControllerOnMessageClicked(int playerId, string playerName)
        {
            if (playerId == _account.PlayerId)
                return;
            if (EnemyPoolService.EnemyPool.ContainsKey(playerId))
            {
                var enemy = EnemyPoolService.EnemyPool[playerId].Enemy;
                TeleportToPlayerWindowController.Show(new Couple<Model.Network.Multiplayer.EnemyInfo, Vector2i>(enemy.Info,
                    enemy.ChunkPosition));
            }
            else
            {
                TeleportToPlayerWindowController.Show(playerId, playerName);
            }
            TeleportToPlayerWindowController.Closed += TeleportToPlayerWindowControllerOnClosed;

            // The HUD is hidden after the teleport window is shown.
            // TeleportToPlayerWindowControllerOnClosed decides whether it comes back.
            Close();
        }

        private void ChatMessagesWindowControllerOnReady()
        {
            _readyFlags |= ReadyFlags.Chat;
            HUDComponentOnReady();
        }

        /// <summary>
        /// Subscribed only while the main views are shown. Dead areas are refreshed on every event.
        /// A true state enables input, toolbox and debug panel, and a false state disables all
        /// three.
        /// </summary>
        private void ChatMessagesWindowControllerOnResizing(bool state)
        {
            _userInputService.SetDeadAreas(DeadAreas);

            if (state)
            {
                _userInputService.Enable();
                _toolboxController.Show();
                _debugPanelController.ShowView();
            }
            else
            {
                _userInputService.Disable();
                _toolboxController.Close();
                _debugPanelController.Close();
            }
        }

        private void ChatMessagesWindowControllerOnViewAreaShrunk()
        {
            ToggleChatMessageWindow();
        }

        /// <summary>
        /// The handler detaches itself first, because the game menu instance is reused and every
        /// ShowGameMenu call subscribes again.
        /// </summary>
        private void GameMenuControllerOnClosed(GameMenuButtonType gameMenuButtonType)
        {
            GameMenuController.Closed -= GameMenuControllerOnClosed;

            Flurry.LogEventWithParameters("GameMenuView", new Dictionary<string, string>
            {
                {"button", gameMenuButtonType.ToString()}
            });

            // Map, PlayerList and Options open another window and leave the HUD hidden. Back and
            // ClearChat re-show it. Quit stops recording and raises QuitMenuItemPressed without
            // re-showing. Any other value throws.
            switch (gameMenuButtonType)
            {
                case GameMenuButtonType.Back:
                    Show();
                    break;
                case GameMenuButtonType.Map:
                    ShowMapWindow();
                    break;
                case GameMenuButtonType.PlayerList:
                    ShowPlayersListWindow();
                    break;
                case GameMenuButtonType.Options:
                    ShowOptions();
                    break;
                case GameMenuButtonType.ClearChat:
                    _chatMessagesWindowController.ClearChat();
                    Show();
                    break;
                case GameMenuButtonType.Quit:
                    _mediaShareController.StopRecording();
                    OnQuitMenuItemPressed();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("gameMenuButtonType");
            }
        }

        /// <summary>
        /// Both map handlers are removed on every close, since ShowMapWindow adds both each time.
        /// </summary>
        private void MapWindowControllerOnClosed(WindowButtonType buttonType, Vector2i? position)
        {
            MapWindowController.Closed -= MapWindowControllerOnClosed;
            MapWindowController.HomeButtonClick -= MapWindowControllerOnHomeButtonClick;

            switch (buttonType)
            {
                case WindowButtonType.Positive:
                    if (position != null)
                    {
                        Close();
                        Flurry.LogEventWithParameters("TeleportToChunk",
                            new Dictionary<string, string>
                            {
                                {"coordinates", position.Value.ToString("{0}-{1}")},
                            });
                        // Picking the chunk the player is already in re-shows the HUD instead of
                        // raising TeleportToChunk.
                        if (!position.Value.Equals(_currentChunkPosition))
                            OnTeleportToChunk(position.Value);
                        else
                            Show();
                    }
                    else
                    {
                        // A Positive close without a position shows a teleport error. When that
                        // message closes, MessageWindowControllerOnClosed reopens the map.
                        _windowsService.MessageWindowController.ShowTeleportErrorMessage();
                        _windowsService.MessageWindowController.Closed += MessageWindowControllerOnClosed;
                    }
                    break;
                case WindowButtonType.Negative:
                    Show();
                    break;
            }
        }

        private void MediaShareControllerOnReady()
        {
            _readyFlags |= ReadyFlags.MediaShare;
            HUDComponentOnReady();
        }

        private void MediaShareControllerOnActionPerformed(MediaShareAction mediaShareAction)
        {
            OnMediaShareActionPerformed(mediaShareAction);
        }

        /// <summary>
        /// Detaches itself and reopens the map through the same path as a position bar click,
        /// including the click sound.
        /// </summary>
        private void MessageWindowControllerOnClosed()
        {
            _windowsService.MessageWindowController.Closed -= MessageWindowControllerOnClosed;
            PositionInfoOnPositionBarClick();
        }

        /// <summary>
        /// A close that showed the skin list keeps the options flow open. Otherwise joystick
        /// visibility is applied, the HUD is shown, and OptionsInitialize re-applies the split
        /// control and left-hand settings.
        /// </summary>
        private void OptionsControllerOnClosed(bool skinListWasShown)
        {
            if (skinListWasShown) return;
            OptionsController.Closed -= OptionsControllerOnClosed;
            _userInputService.SetJoystickVisibility(!_options.HideMovePad);
            Show();
            OptionsInitialize();
        }

        /// <summary>
        /// Positive chains straight into the teleport confirmation with the chosen player, so the
        /// HUD stays hidden. Negative re-shows it, and any other value throws.
        /// </summary>
        private void PlayersListWindowControllerOnClosed(WindowButtonType windowButtonType,
            Couple<Model.Network.Multiplayer.EnemyInfo, Vector2i> enemyInfo)
        {
            PlayersListWindowController.Closed -= PlayersListWindowControllerOnClosed;
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    TeleportToPlayerWindowController.Show(enemyInfo);
                    TeleportToPlayerWindowController.Closed += TeleportToPlayerWindowControllerOnClosed;
                    break;
                case WindowButtonType.Negative:
                    Show();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("windowButtonType");
            }
        }

        private void PositionInfoControllerOnReady()
        {
            _readyFlags |= ReadyFlags.PositionInfo;
            HUDComponentOnReady();
        }

        private void PositionInfoControllerOnTeleportButtonClick()
        {
            _audioController.PlayButtonClick();
            ShowPlayersListWindow();
        }

        private void PositionInfoOnPositionBarClick()
        {
            _audioController.PlayButtonClick();
            ShowMapWindow();
        }

        private void SetLeftHandMode()
        {
            _userInputService.SetLeftHandMode(_options.IsLeftHandedMode);
            _toolboxController.SetLeftHandMode(_options.IsLeftHandedMode);
        }

        /// <summary>
        /// On Positive, the int player id is widened to long for TeleportToPlayer and the HUD is
        /// not re-shown. On Negative, the HUD returns.
        /// </summary>
        private void TeleportToPlayerWindowControllerOnClosed(WindowButtonType windowButtonType, int playerId)
        {
            TeleportToPlayerWindowController.Closed -= TeleportToPlayerWindowControllerOnClosed;
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    Flurry.LogEvent("TeleportToPlayer");
                    OnTeleportToPlayer(playerId);
                    break;
                case WindowButtonType.Negative:
                    Show();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("windowButtonType");
            }
        }

        /// <summary>
        /// The hotbar size and left-hand mode are applied before the readiness check, so they are
        /// already set when Ready fires.
        /// </summary>
        private void ToolboxControllerOnReady()
        {
            _readyFlags |= ReadyFlags.Toolbox;
            HotBarSize = _toolboxController.HotBarSize;
            SetLeftHandMode();
            HUDComponentOnReady();
        }

        private void ToolboxControllerOnToolButtonClicked(IToolButton toolButton)
        {
            OnToolButtonClicked(toolButton);
        }

        /// <summary>
        /// An open toolbox window (true) hides only the main views and leaves the toolbox itself
        /// open. Closing it brings the main views back.
        /// </summary>
        private void ToolboxControllerOnWindowStateChanged(bool state)
        {
            if (state)
                CloseMainViews();
            else
                ShowMainViews();
        }

        /// <summary>
        /// Menu and Store hide the HUD through their own paths. Chat shows the input before hiding
        /// the HUD. ToggleChat leaves the HUD up and logs the new state. Unknown values throw.
        /// </summary>
        private void TopButtonsViewOnButtonClick(TopButtonsButtonType buttonType)
        {
            switch (buttonType)
            {
                case TopButtonsButtonType.Menu:
                    ShowGameMenu();
                    break;
                case TopButtonsButtonType.Chat:
                    ChatInputWindowController.ShowChatInput();
                    ChatInputWindowController.Closed += ChatInputWindowControllerOnClosed;
                    Close();
                    break;
                case TopButtonsButtonType.ToggleChat:
                    var state = ToggleChatMessageWindow();
                    Flurry.LogEventWithParameters(TopButtonsButtonType.ToggleChat.ToString(),
                        new Dictionary<string, string>
                        {
                            {"state", state.ToString()}
                        });
                    break;
                case TopButtonsButtonType.Store:
                    Close();
                    // When the store is disabled for the platform, the Store button opens the
                    // options window instead.
                    if (PlatformDependentConstants.StoreEnabled)
                    {
                        StoreController.Closed += StoreControllerOnClosed;
                        StoreController.Show(StoreType.Exchange);
                    }
                    else
                    {
                        ShowOptions();
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("buttonType");
            }
        }

        /// <summary>
        /// One-shot: the handler detaches before asking the toolbox to calculate its hotbar size,
        /// so later Ready events do nothing here.
        /// </summary>
        private void UserInputServiceOnReady()
        {
            _userInputService.Ready -= UserInputServiceOnReady;

            _toolboxController.CalculateHotbarSize();
        }

        private void OnMediaShareActionPerformed(MediaShareAction mediaShareAction)
        {
            var h = MediaShareActionPerformed;
            if (h != null)
                h(mediaShareAction);
        }

        private void OnChatMessageSent(string message)
        {
            var h = ChatMessageSent;
            if (h != null)
                h(message);
        }

        private void OnQuitMenuItemPressed()
        {
            var h = QuitMenuItemPressed;
            if (h != null)
                h();
        }

        private void OnReady()
        {
            var h = Ready;
            if (h != null)
                h();
        }

        private void OnTeleportToSpawn()
        {
            var h = TeleportToSpawn;
            if (h != null)
                h();
        }

        private void OnTeleportToChunk(Vector2i chunkPosition)
        {
            var h = TeleportToChunk;
            if (h != null)
                h(chunkPosition);
        }

        private void OnTeleportToPlayer(long playerId)
        {
            var h = TeleportToPlayer;
            if (h != null)
                h(playerId);
        }

        private void OnToolButtonClicked(IToolButton toolButton)
        {
            var h = ToolButtonClicked;
            if (h != null)
                h(toolButton);
        }

        /// <summary>
        /// The Closed handler is attached before the menu is shown, and the HUD is hidden after it.
        /// </summary>
        private void ShowGameMenu()
        {
            GameMenuController.Closed += GameMenuControllerOnClosed;
            GameMenuController.ShowView();
            Close();
        }

        /// <summary>
        /// The guard stops a second subscription to Resizing while the views are already up. Only
        /// CloseMainViews resets it.
        /// </summary>
        private void ShowMainViews()
        {
            if (_processingEscapePressed)
            {
                Logger.LogError("Invoke ShowMainViews twice!!!");
                return;
            }

            _chatMessagesWindowController.Resizing += ChatMessagesWindowControllerOnResizing;

            _processingEscapePressed = true;
            _positionInfoController.ShowView();
            _topButtonsController.ShowView();
            _chatMessagesWindowController.ShowView();
            _systemMessagesWindowController.ShowView();
            _debugPanelController.ShowView();
            _mediaShareController.ShowView();
            // Player control and user input are turned back on together with the views.
            _playerController.Enabled = true;
            _userInputService.Enable();
        }

        /// <summary>
        /// The HUD is hidden before the map opens. The map starts at the last chunk passed to
        /// UpdatePositionInfo, or at the default Vector2i if none was passed yet.
        /// </summary>
        private void ShowMapWindow()
        {
            Close();

            MapWindowController.Closed += MapWindowControllerOnClosed;
            MapWindowController.HomeButtonClick += MapWindowControllerOnHomeButtonClick;

            MapWindowController.Show(_currentChunkPosition, Common.Teleport);
        }

        private void ShowOptions()
        {
            // OptionsControllerOnClosed re-shows the HUD, except when the skin list was shown.
            Close();
            OptionsController.Show(true);
            OptionsController.Closed += OptionsControllerOnClosed;
        }

        private void ShowPlayersListWindow()
        {
            Close();

            PlayersListWindowController.ShowView();
            PlayersListWindowController.Closed += PlayersListWindowControllerOnClosed;
        }

        /// <summary>
        /// Toggle returns the chat window's new visibility. The toggle button state and the chat
        /// dead area are set from it, and the value is returned for logging.
        /// </summary>
        private bool ToggleChatMessageWindow()
        {
            var shown = _chatMessagesWindowController.Toggle();
            _topButtonsController.SetToggleChatButtonsState(shown);
            _userInputService.SetChatDeadAreaEnabled(shown);
            return shown;
        }

        #endregion
    }
}
