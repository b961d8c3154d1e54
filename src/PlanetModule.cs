/*
 * Configures the Ninject container for the game: Load maps each interface to the concrete class
 * the kernel builds when a constructor, property or explicit Get asks for that interface. Every
 * service, controller and factory, and most screen and window views, are registered in singleton
 * scope, so all consumers in the kernel share one instance and its state. Per-item objects such as
 * chunk content, mesh data, particles, list entries, enemy views, clouds and stars have no scope
 * and are built anew on every request. Two network services share one interface and are told apart
 * by name, and a few bindings get their value from a method, a provider or an open generic type
 * instead of a plain class. Nothing is created here; instances appear only when the kernel
 * resolves a request after this module has been loaded.
 */
using Planet.Model.Options;
using Planet.Model.Network.Protobuf;
using Planet.View.Factory;
using Planet.Model.Map.Block.Builder;
using Planet.Service.Audio;
using Planet.Model.Entity;
using Planet.Model.Map.Block;
using Planet.Model.Map;
using Ninject.Modules;
using Planet.Service.CrashWatcher;
using Planet.Controller.Map;
using UnityEngine;
using Planet.Model.Atlas;
using Planet.View.Entity;
using Planet.View.Map;
using Planet.View.SFX;
using Planet.View.Game;
using Planet.Service.ParticleGenerator;
using Planet.View.Background;
using Planet.View.Audio;
using Planet.Controller.Audio;
using Planet.Model.Particles;
using Planet.Service;
using Planet.View.MainMenu.MainMenuView;
using Planet.View.MainMenu.OnlineHelpView;
using Planet.Service.ChunkContent;
using Planet.Service.Environment;
using Planet.Model.Inventory;
using Planet.View.Game.DebugPanelView;
using Planet.Controller.Game.DebugPanel;
using Planet.Controller.Game.Toolbox.Hotbar;
using Planet.Controller.Game.HUD.TopButtons;
using Planet.Controller.Game.HUD.SystemMessagesWindow;
using Planet.Controller.Game.HUD;
using Planet.Controller.Game.HUD.ChatMessagesWindow;
using Planet.Controller.Environment;
using Planet.Service.ModalWindowsService;
using Planet.Controller.Inventory;
using Planet.Model.Environment;
using Planet.Tools;
using Planet.View.Environment;
using Planet.Service.Localization;
using Planet.Controller.Network;
using Planet.View.Game.HUD.Controls;
using Planet.View;
using Planet.Controller.Game;
using Planet.Controller.Game.Windows.PlayersList;
using Planet.Controller.Game.HUD.PositionInfo;
using Planet.Controller.MainMenu.Options;
using Planet.View.Game.HUD.MediaShare;
using Planet.Controller.Shared.CloseAdsButton;
using Planet.Model.View;
using Planet.View.Game.Shared.ListItem;
using Planet.View.Game.Toolbox;
using Planet.View.Game.HUD.TopButtons;
using Planet.Controller.Game.Toolbox;
using Planet.View.ProgressBar;
using Planet.Controller.ProgressBar;
using Planet.Service.Map;
using Planet.View.Game.HUD.OnScreenMessagesWindow.SystemMessagesWindowView;
using Planet.Service.MediaShare;
using Planet.Game.Toolbox.InventoryWindowView;
using Planet.Game.Toolbox.InventoryWindow;
using Planet.Controller.SFX;
using Planet.Service.UserInput;
using Planet.Controller.Account;
using Planet.View.AccountView;
using Planet.Service.Options;
using Planet.Service.Skin;
using Planet.View.Game.HUD.OnScreenMessagesWindow.ChatMessagesWindow;
using Planet.View.Game.Windows.MapViewWindow;
using Planet.View.Game.Windows.PlayersListWindowView;
using Planet.View.Game.Windows.TeleportToPlayerWindow;
using Planet.View.GameMenu;
using Planet.View.MainMenu.Options;
using Planet.View.Shared.PlayerIcon.SkinPlayerIcon;
using Planet.View.Shared.ToolButton;
using Planet.View.Shared.Windows.ChatInputWindow;
using Planet.View.UIRootInheritor;
using Ninject;
using Planet.Controller;
using Planet.Model.Audio;
using Planet.Service.Network;
using Planet.Model.Network;
using Planet.Controller.Entity;
using Planet.View.Shared.OnScreenMessage;
using Planet.View.Shared.SpinnerView;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.InputWindow;
using Planet.View.Shared.Windows.MessageWindow;
using Planet.View.Shared.Windows.ReportProblemView;
using Planet.Controller.Store;
using Planet.View.Store;
using Planet.View.Store.BuyStoreItemWindow;
using Planet.View.Store.BuyStoreItemWindow.BuyQuantitativeStoreItemWindow;
using Planet.View.Store.SkinList;
using Planet.View.Store.SkinList.SkinListDropDown.SkinListDropDownItem;
using Planet.View.Store.SkinList.SkinListItem;
using Planet.View.Store.StoreItem;
using Planet.Controller.Shared.Spinner;
using Planet.Controller.Shared.Windows.ChatInputWindow;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Controller.Shared.Windows.InputWindow;
using Planet.Controller.Shared.Windows.MessageWindow;
using Planet.Controller.Shared.Windows.ReportProblemWindow;
using Planet.Controller.Shared.Windows.ScreenshotWindow;
using Planet.Service.MediaShare.ScreenshotMakerWindowView;
using Planet.Service.Store;
using Planet.Model.Map.Item;
using Planet.View.Game.HUD.Position;
using Planet.View.Particle;
using Planet.View.Shared.Windows.ScreenshotWindow;
using Planet.View.Shared.CloseAdsButton;
using Planet.View.Game.HotbarView;
using Planet.Controller.OnlineHelp;
using Planet.Controller.Game.GameMenu;
using Planet.Controller.Game.Windows.MapWindow;
using Planet.Controller.Game.Windows.TeleportToPlayerWindow;
using Planet.Controller.Game.HUD.MediaShare;
using Planet.Controller.Store.BuyStoreItemWindow;
using Planet.Controller.Store.BuyStoreItemWindow.BuyQuantitativeStoreItemWindow;
using Planet.Controller.Store.SkinList;
using Planet.Service.EnemyPool;
using Planet.Enums;
using Planet.Controller.Input;
using Planet.Service.Facebook;
using Planet.Model.Network.Protobuf.Action;
using Planet.View.Factory.PlayerIconFactory;

namespace Planet
{
    /// <summary>
    /// Subclassing NinjectModule lets a kernel load this module. The kernel then calls Load once,
    /// and every Bind call inside adds to that kernel's set of bindings.
    /// </summary>
    public class PlanetModule : NinjectModule
    {
        /// <summary>
        /// Binding order inside this method does not decide which class is picked, because nothing
        /// is resolved until Load has returned. What matters is that each service type has one
        /// unconditional, unnamed binding: a second such binding for the same type makes a plain
        /// request ambiguous, and Ninject then fails activation.
        /// </summary>
        public override void Load()
        {
            // The parser, options, block set and item set are singletons, so every consumer reads
            // and changes the same option values and the same block and item definitions.
            Bind<IProtoEventParser>().To<ProtoEventParser>().InSingletonScope();
            Bind<IOptions>().To<Options>().InSingletonScope();
            Bind<IBlockSet>().To<BlockSet>().InSingletonScope();
            Bind<IItemSet>().To<ItemSet>().InSingletonScope();

            Bind<IAtlasResources>().To<AtlasResources>().InSingletonScope();

            // Protocol settings, account and player are single shared objects, so anything
            // injected with IPlayer works on the same Player instance as every other consumer.
            Bind<ISetupProtocolSettings>().To<SetupProtocolSettings>().InSingletonScope();
            Bind<IAccount>().To<Account>().InSingletonScope();
            Bind<IPlayer>().To<Player>().InSingletonScope();
            // The map and the chunk content provider are shared, so all controllers and services
            // see one world and one source of chunk content.
            Bind<IMap>().To<Map>().InSingletonScope();
            Bind<IChunkContentProvider>().To<ChunkContentProvider>().InSingletonScope();
            
            // Chunk content and mesh data have no scope, so Ninject's default applies: each
            // request builds a fresh object. Switching either to singleton scope would make every
            // chunk share one content object or one mesh buffer.
            Bind<IChunkContent>().To<ChunkContent>();
            Bind<IMeshData>().To<MeshData>();

            Bind<IRender>().To<Render>().InSingletonScope();

            // Entities and enemies use Uniject's GameObjectBoundaryScoper instead of singleton or
            // transient scope. Ninject caches one instance per scope object that this scoper
            // returns for a request, so requests under the same scope object get the same
            // instance, and requests under different scope objects get separate ones.
            Bind<IEntity>().To<Entity>().InScope(Uniject.Scoping.GameObjectBoundaryScoper);
            Bind<IEnemy>().To<Enemy>().InScope(Uniject.Scoping.GameObjectBoundaryScoper);

            // Both view stacks are single shared instances, so every controller that takes one
            // works on the same stack contents.
            Bind<IViewStack>().To<ViewStack>().InSingletonScope();
            Bind<IModalViewStack>().To<ModalViewStack>().InSingletonScope();

            // Creative and survival inventories are separate singletons, so each keeps its own
            // state for as long as the kernel holds it.
            Bind<IInventoryCreative>().To<InventoryCreative>().InSingletonScope();
            Bind<IInventorySurvival>().To<InventorySurvival>().InSingletonScope();
            Bind<IAudio>().To<Audio>().InSingletonScope();

            // The screen-level views from here to the media share view are singletons, so a
            // controller and any other consumer of the same view interface receive the same
            // object.
            Bind<ISpinnerView>().To<SpinnerView>().InSingletonScope();
            Bind<IBackgroundView>().To<BackgroundView>().InSingletonScope();
            Bind<IMainMenuView>().To<MainMenuView>().InSingletonScope();
            Bind<IAccountView>().To<AccountView>().InSingletonScope();
            Bind<IPlayerHandView>().To<PlayerHandView>().InSingletonScope();
            Bind<IOnlineHelpView>().To<OnlineHelpView>().InSingletonScope();
            Bind<IOptionsView>().To<OptionsView>().InSingletonScope();
            Bind<IControlsView>().To<ControlsView>().InSingletonScope();
            Bind<IJoystick>().To<Joystick>().InSingletonScope();
            Bind<IProgressBarView>().To<ProgressBarView>().InSingletonScope();
            Bind<IGameMenuView>().To<GameMenuView>().InSingletonScope();
            Bind<IPositionInfoView>().To<PositionInfoView>().InSingletonScope();
            Bind<ITopButtonsView>().To<TopButtonsView>().InSingletonScope();
            Bind<IMapWindowView>().To<MapWindowView>().InSingletonScope();
            Bind<IPlayersListWindowView>().To<PlayersListWindowView>().InSingletonScope();
            Bind<IInventoryWindowView>().To<InventoryWindowView>().InSingletonScope();
            Bind<ITeleportToPlayerWindowView>().To<TeleportToPlayerWindowView>().InSingletonScope();
            Bind<IChatMessagesWindowView>().To<ChatMessagesWindowView>().InSingletonScope();
            Bind<ISystemMessagesWindowView>().To<SystemMessagesWindowView>().InSingletonScope();
            Bind<IToolboxView>().To<ToolboxView>().InSingletonScope();
            Bind<IDebugPanelView>().To<DebugPanelView>().InSingletonScope();
            Bind<IMediaShareView>().To<MediaShareView>().InSingletonScope();

            //Particles views
            Bind<ITorchParticle>().To<TorchParticle>();
            // The furnace and lava particle views have no scope, like the torch binding just
            // above. Each request for one of these particles therefore creates a new instance.
            Bind<IFurnaceParticle>().To<FurnaceParticle>();
            Bind<ILavaParticle>().To<LavaParticle>();

            // ToMethod reads Tools.Tools.UIRoot when the first consumer of IUIRootInheritor is
            // resolved, and singleton scope caches that result. A value placed in Tools.UIRoot
            // afterwards is never seen by the container, so the property must already hold the
            // right object before anything that depends on IUIRootInheritor is built.
            Bind<IUIRootInheritor>().ToMethod(context => Tools.Tools.UIRoot).InSingletonScope();

            // List items, tool buttons, skin player icons and on-screen messages have no scope, so
            // each request yields a separate instance and many can exist at the same time.
            Bind<IListItem>().To<ListItem>();
            Bind<IToolButton>().To<ToolButton>();
            Bind<ISkinPlayerIcon>().To<SkinPlayerIcon>();
            Bind<IOnScreenMessage>().To<OnScreenMessage>();

            // Message, dialog, input, chat, screenshot, ads, hotbar and store views are
            // singletons, so all of their consumers share one instance of each.
            Bind<IMessageWindowView>().To<MessageWindowView>().InSingletonScope();
            Bind<IDialogWindowView>().To<DialogWindowView>().InSingletonScope();
            Bind<IInputWindowView>().To<InputWindowView>().InSingletonScope();
            Bind<IChatInputWindowView>().To<ChatInputWindowView>().InSingletonScope();
            Bind<IScreenshotWindowView>().To<ScreenshotWindowView>().InSingletonScope();
            Bind<ICloseAdsButtonView>().To<CloseAdsButtonView>().InSingletonScope();
            Bind<IHotbarView>().To<HotbarView>().InSingletonScope();
            Bind<IStoreView>().To<StoreView>().InSingletonScope();
            Bind<ISkinListView>().To<SkinListView>().InSingletonScope();
            Bind<IBuyStoreItemWindowView>().To<BuyStoreItemWindowView>().InSingletonScope();
            Bind<IBuyQuantitativeStoreItemWindowView>().To<BuyQuantitativeStoreItemWindowView>().InSingletonScope();
            Bind<IBuySkinItemWindowView>().To<BuySkinItemWindowView>().InSingletonScope();
            // Individual store items, drop-down entries and skin list entries are unscoped, unlike
            // the singleton store and list views above them, so each entry request gets its own
            // object.
            Bind<IStoreItemView>().To<StoreItemView>();
            Bind<ISkinListDropDownItem>().To<SkinListDropDownItem>();
            Bind<ISkinListItem>().To<SkinListItem>();

            // Player and block interaction views are single shared instances. The enemy view below
            // has no scope, so each request for it builds a separate enemy view.
            Bind<IPlayerView>().To<PlayerView>().InSingletonScope();
            Bind<IBlockInteractionView>().To<BlockInteractionView>().InSingletonScope();
            Bind<IEnemyView>().To<EnemyView>();
            // Chunklet game objects have no scope, so each request creates a separate one.
            Bind<IChunkletGameObject>().To<ChunkletGameObject>();
            Bind<ICloudGameObject>().To<CloudGameObject>();
            // Sun, glow and moon are singletons, whereas clouds and stars have no scope. Every
            // request for a sun returns the same object, but every request for a star builds
            // another one.
            Bind<ISunGameObject>().To<SunGameObject>().InSingletonScope();
            Bind<IGlowGameObject>().To<GlowGameObject>().InSingletonScope();
            Bind<IStarGameObject>().To<StarGameObject>();
            Bind<IMoonGameObject>().To<MoonGameObject>().InSingletonScope();
            // The cube cursor, the block crash and hit effect views and the report problem view
            // are shared single instances.
            Bind<ICubeCursor>().To<CubeCursor>().InSingletonScope();
            Bind<IBlockCrashSfxView>().To<BlockCrashSfxView>().InSingletonScope();
            Bind<IBlockHitSfxView>().To<BlockHitSfxView>().InSingletonScope();
            // Sound source views have no scope, unlike the block effect views above, so each
            // request gets its own source.
            Bind<ISoundSourceView>().To<SoundSourceView>();
            Bind<IReportProblemView>().To<ReportProblemView>().InSingletonScope();

            // Every controller bound from here to the report problem window controller is a
            // singleton. Injecting one into several classes never creates a second copy, so any
            // state a controller holds is shared by all its users.
            Bind<IAccountController>().To<AccountController>().InSingletonScope();

            Bind<IMainMenuController>().To<MainMenuController>().InSingletonScope();

            Bind<IOnlineHelpController>().To<OnlineHelpController>().InSingletonScope();

            Bind<IOptionsController>().To<OptionsController>().InSingletonScope();

            Bind<IProgressBarController>().To<ProgressBarController>().InSingletonScope();
            Bind<IGameMenuController>().To<GameMenuController>().InSingletonScope();
            Bind<IMapWindowController>().To<MapWindowController>().InSingletonScope();
            Bind<IHUDController>().To<HUDController>().InSingletonScope();
            Bind<IPositionInfoController>().To<PositionInfoController>().InSingletonScope();

            Bind<ITopButtonsController>().To<TopButtonsController>().InSingletonScope();
            Bind<IHotbarController>().To<HotbarController>().InSingletonScope();
            Bind<IToolboxController>().To<ToolboxController>().InSingletonScope();
            Bind<IInventoryWindowController>().To<InventoryWindowController>().InSingletonScope();
            Bind<ITeleportToPlayerWindowController>().To<TeleportToPlayerWindowController>().InSingletonScope();
            Bind<IChatMessagesWindowController>().To<ChatMessagesWindowController>().InSingletonScope();
            Bind<ISystemMessagesWindowController>().To<SystemMessagesWindowController>().InSingletonScope();
            Bind<IDebugPanelController>().To<DebugPanelController>().InSingletonScope();
            Bind<IMediaShareController>().To<MediaShareController>().InSingletonScope();

            Bind<ISpinnerController>().To<SpinnerController>().InSingletonScope();
            Bind<IMessageWindowController>().To<MessageWindowController>().InSingletonScope();
            Bind<IDialogWindowController>().To<DialogWindowController>().InSingletonScope();
            Bind<IInputWindowController>().To<InputWindowController>().InSingletonScope();
            Bind<IChatInputWindowController>().To<ChatInputWindowController>().InSingletonScope();
            Bind<ICloseAdsButtonController>().To<CloseAdsButtonController>().InSingletonScope();
            Bind<IStoreController>().To<StoreController>().InSingletonScope();
            Bind<IBuyStoreItemWindowController>().To<BuyStoreItemWindowController>().InSingletonScope();
            Bind<IBuyQuantitativeStoreItemWindowController>().To<BuyQuantitativeStoreItemWindowController>().InSingletonScope();
            Bind<ISkinListController>().To<SkinListController>().InSingletonScope();
            Bind<IBuySkinItemWindowController>().To<BuySkinItemWindowController>().InSingletonScope();

            // The options service, thread controller, ping controller and connection service are
            // shared single instances.
            Bind<IOptionsService>().To<OptionsService>().InSingletonScope();
            Bind<IThreadController>().To<ThreadController>().InSingletonScope();
            Bind<IPingController>().To<PingController>().InSingletonScope();
            Bind<IConnectionService>().To<ConnectionService>().InSingletonScope();
            
            // Map, time, chunklet, cloud, environment, sun, star and moon controllers are
            // singletons, one of each per kernel.
            Bind<IMapController>().To<MapController>().InSingletonScope();
            Bind<ITimeController>().To<TimeController>().InSingletonScope();
            Bind<IChunkletsController>().To<ChunkletsController>().InSingletonScope();
            Bind<ICloudsController>().To<CloudsController>().InSingletonScope();
            Bind<IEnvironmentController>().To<EnvironmentController>().InSingletonScope();
            Bind<ISunController>().To<SunController>().InSingletonScope();
            Bind<IStarsController>().To<StarsController>().InSingletonScope();
            Bind<IMoonController>().To<MoonController>().InSingletonScope();

            Bind<ISkyCameraController>().To<SkyCameraController>().InSingletonScope();

            // The game process, player, block interaction, player list and both inventory
            // controllers are shared single instances.
            Bind<IGameProcessController>().To<GameProcessController>().InSingletonScope();
            Bind<IPlayerController>().To<PlayerController>().InSingletonScope();
            Bind<IBlockInteractionController>().To<BlockInteractionController>().InSingletonScope();
            Bind<IPlayersListWindowController>().To<PlayersListWindowController>().InSingletonScope();
            Bind<ICreativeInventoryController>().To<CreativeInventoryController>().InSingletonScope();
            Bind<ISurvivalInventoryController>().To<SurvivalInventoryController>().InSingletonScope();

            Bind<IBlockSfxController>().To<BlockSfxController>().InSingletonScope();
            Bind<IAudioController>().To<AudioController>().InSingletonScope();
            Bind<IScreenshotWindowController>().To<ScreenshotWindowController>().InSingletonScope();
            Bind<IReportProblemWindowController>().To<ReportProblemWindowController>().InSingletonScope();

            // Lighting, block processing, action and event processing and the enemy pool service
            // are singletons, so all callers use one instance of each.
            Bind<ISunLightService>().To<SunLightService>().InSingletonScope();
            Bind<IBlocksProcessService>().To<BlocksProcessService>().InSingletonScope();
            Bind<ILightCalculationService>().To<LightCalculationService>().InSingletonScope();
            Bind<IProcessActionService>().To<ProcessActionService>().InSingletonScope();
            Bind<IProcessEventService>().To<ProcessEventService>().InSingletonScope();
            Bind<IEnemyPoolService>().To<EnemyPoolService>().InSingletonScope();

            // The UDT implementation is registered under the name ConnectionType.Udt.ToString(),
            // so a request returns it only when it asks for that exact name. A request without a
            // name matches both network bindings and fails as ambiguous. WithConstructorArgument
            // passes port 443, connectTimeout 10000, recvTimeout 0 and sendTimeout 5000 by
            // parameter name. These strings must match the constructor's parameter names, or
            // Ninject ignores the values and tries to resolve plain ints itself.
            Bind<INetworkService>().To<UDTNetworkService>().InSingletonScope().Named(ConnectionType.Udt.ToString()).WithConstructorArgument("port", 443).WithConstructorArgument("connectTimeout", 10000).WithConstructorArgument("recvTimeout", 0).WithConstructorArgument("sendTimeout", 5000);
            // The TCP implementation gets the same four values under the Tcp name. Because the two
            // bindings are separate singletons, each transport has its own instance, and resolving
            // one by name never returns the other.
            Bind<INetworkService>().To<TCPNetworkService>().InSingletonScope().Named(ConnectionType.Tcp.ToString()).WithConstructorArgument("port", 443).WithConstructorArgument("connectTimeout", 10000).WithConstructorArgument("recvTimeout", 0).WithConstructorArgument("sendTimeout", 5000);

            // The network reader and writer are singletons shared by every consumer.
            Bind<INetworkReader>().To<NetworkReader>().InSingletonScope();
            Bind<INetworkWriter>().To<NetworkWriter>().InSingletonScope();


            Bind<IRayBoxCollisionService>().To<RayBoxCollisionService>().InSingletonScope();

            // The delayed start launcher has no scope, so each consumer receives its own launcher.
            Bind<IDelayedStartLauncher>().To<DelayedStartLauncher>();

            // Every shape builder from here to the item builder is one shared instance. Anything a
            // builder keeps between calls is therefore shared by all code that uses that builder.
            Bind<IHandBuilder>().To<HandBuilder>().InSingletonScope();
            Bind<IBlockBuilder>().To<BlockBuilder>().InSingletonScope();
            Bind<IDoorBuilder>().To<DoorBuilder>().InSingletonScope();
            Bind<ILogBuilder>().To<LogBuilder>().InSingletonScope();
            Bind<ITrapDoorBuilder>().To<TrapDoorBuilder>().InSingletonScope();
            Bind<IStairsBuilder>().To<StairsBuilder>().InSingletonScope();
            Bind<IChunkletBuilder>().To<ChunkletBuilder>().InSingletonScope();
            Bind<ICrossBuilder>().To<CrossBuilder>().InSingletonScope();
            Bind<ITorchBuilder>().To<TorchBuilder>().InSingletonScope();
            Bind<IFenceBuilder>().To<FenceBuilder>().InSingletonScope();
            Bind<IFenceGateBuilder>().To<FenceGateBuilder>().InSingletonScope();
            Bind<IAsymmetricBlockBuilder>().To<AsymmetricBlockBuilder>().InSingletonScope();
            Bind<IGridBuilder>().To<GridBuilder>().InSingletonScope();
            Bind<IDirectionalBlockBuilder>().To<DirectionalBlockBuilder>().InSingletonScope();
            Bind<IItemBuilder>().To<ItemBuilder>().InSingletonScope();


            // The cloud generator and teleport service are single shared instances.
            Bind<ICloudGenerator>().To<CloudGenerator>().InSingletonScope();

            Bind<ITeleportService>().To<TeleportService>().InSingletonScope();

            // User input, touch input and keyboard input are singletons, so all consumers of each
            // interface use the same object.
            Bind<IUserInputService>().To<UserInputService>().InSingletonScope();
            Bind<ITouchInputController>().To<TouchInputController>().InSingletonScope();
            Bind<IKeyboardInputService>().To<KeyboardInputService>().InSingletonScope();

            // The audio service and audio listener service are shared single instances.
            Bind<IAudioService>().To<AudioService>().InSingletonScope();
            Bind<IAudioListenerService>().To<AudioListenerService>().InSingletonScope();

            // The windows service and the crash watcher are singletons, one of each per kernel.
            Bind<IWindowsService>().To<WindowsService>().InSingletonScope();
            Bind<ICrashWatcherService>().To<CrashWatcherService>().InSingletonScope();

            Bind<ILocalizationService>().To<LocalizationService>().InSingletonScope();

            // The Facebook, media share and screenshot maker services are each a single instance
            // shared by all consumers.
            Bind<IFacebookService>().To<FacebookService>().InSingletonScope();
            Bind<IMediaShareService>().To<MediaShareService>().InSingletonScope();
            Bind<IScreenshotMakerService>().To<ScreenshotMakerService>().InSingletonScope();

            // The particle generator, store service and skin service below are singletons too.
            Bind<IParticleGeneratorService>().To<ParticleGeneratorService>().InSingletonScope();

            Bind<IStoreService>().To<StoreService>().InSingletonScope();
            Bind<ISkinService>().To<SkinService>().InSingletonScope();


            // ToSelf with no scope makes each Mesh request construct a new UnityEngine.Mesh, so no
            // two consumers receive the same mesh object from the container.
            Bind<Mesh>().ToSelf();

            // The entity factory is bound through its abstract base class instead of an interface.
            // Ninject accepts this because EntityFactory is assignable to AbstractEntityFactory,
            // and consumers must ask for the abstract type.
            Bind<AbstractEntityFactory>().To<EntityFactory>().InSingletonScope();
            // The view, controller, chunklet, builder, content and mesh data factories are
            // singletons. Whether the objects they return are new or reused is decided inside each
            // factory, not by these bindings.
            Bind<IViewFactory>().To<ViewFactory>().InSingletonScope();
            Bind<IViewControllerFactory>().To<ViewControllerFactory>().InSingletonScope();
            Bind<IChunkletFactory>().To<ChunkletFactory>().InSingletonScope();
            Bind<IChunkletGameObjectFactory>().To<ChunkletGameObjectFactory>().InSingletonScope();
            Bind<IBlockBuilderFactory>().To<BlockBuilderFactory>().InSingletonScope();
            Bind<IChunkContentFactory>().To<ChunkContentFactory>().InSingletonScope();
            Bind<IMeshDataFactory>().To<MeshDataFactory>().InSingletonScope();

            // The block data, item and block factories are shared single instances.
            Bind<IBlockDataFactory>().To<BlockDataFactory>().InSingletonScope();
            Bind<IItemFactory>().To<ItemFactory>().InSingletonScope();
            Bind<IBlockFactory>().To<BlockFactory>().InSingletonScope();

            // The action and item stack factories are singletons.
            Bind<IActionFactory>().To<ActionFactory>().InSingletonScope();
            Bind<IItemStackFactory>().To<ItemStackFactory>().InSingletonScope();

            // The environment object, environment controller and inventory controller factories
            // are each registered once as shared instances.
            Bind<IEnvironmentGameObjectFactory>().To<EnvironmentGameObjectFactory>().InSingletonScope();
            Bind<IEnvironmentControllersFactory>().To<EnvironmentControllersFactory>().InSingletonScope();
            Bind<IInventoryControllerFactory>().To<InventoryControllerFactory>().InSingletonScope();

            Bind<IViewModelFactory>().To<ViewModelFactory>().InSingletonScope();

            Bind<IInputServiceFactory>().To<InputServiceFactory>().InSingletonScope();

            // This is an open generic binding: a request for IPoolableFactory of some T is
            // answered with PoolableFactory of the same T. It has no scope, so two consumers
            // asking for the same closed type get two separate factory instances, unlike the
            // singleton factories around it.
            Bind(typeof(IPoolableFactory<>)).To(typeof(PoolableFactory<>));
            // The list item, tool button and player icon factories are singletons, while the items
            // they relate to are unscoped bindings above.
            Bind<IListItemFactory>().To<ListItemFactory>().InSingletonScope();
            Bind<IToolButtonFactory>().To<ToolButtonFactory>().InSingletonScope();
            Bind<IPlayerIconFactory>().To<PlayerIconFactory>().InSingletonScope();

            // The pool, atlas, network service and particle factories below are also singletons.
            Bind<IGameObjectPoolFactory>().To<GameObjectPoolFactory>().InSingletonScope();

            Bind<IAtlasFactory>().To<AtlasFactory>().InSingletonScope();

            Bind<INetworkServiceFactory>().To<NetworkServiceFactory>().InSingletonScope();

            Bind<IParticleFactory>().To<ParticleFactory>().InSingletonScope();

            // This UIFont binding is conditional. WhenTargetHas limits it to injection targets
            // that carry Uniject's Resource attribute, and the value comes from a ResourceProvider
            // of UIFont instead of a constructor. A UIFont target without that attribute is not
            // matched by this rule. Because no scope is set, the provider is asked again on every
            // matching injection.
            Bind<UIFont>().ToProvider<Uniject.Impl.ResourceProvider<UIFont>>().WhenTargetHas<Uniject.Impl.Resource>();
        }
    }
}
