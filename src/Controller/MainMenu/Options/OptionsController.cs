/*
 * Runs the options screen: it turns the view's click and slider events into calls on the options
 * service, and it runs the nickname-change and skin-list flows through modal windows, a spinner
 * and lazily built child controllers. A nickname change goes input window, then local validation,
 * then a spinner and a server call, then either a view refresh or an error window whose close
 * reopens the input window. Each handler in these flows unsubscribes itself when it fires, so
 * every pass through a flow subscribes afresh. Closing the screen saves the options and raises
 * Closed with whether the skin list was open.
 */
using System;
using Planet.Controller.Shared.Spinner;
using Planet.Controller.Store;
using Planet.Controller.Store.SkinList;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Enums.View.Store;
using Planet.Service.ModalWindowsService;
using Planet.Service.Options;
using Planet.Tools;
using Planet.View;
using Planet.View.MainMenu.Options;
using UnityEngine;
using Logger = Planet.Tools.Logger;

namespace Planet.Controller.MainMenu.Options
{
    public class OptionsController : InteractableBaseViewController, IOptionsController
    {
        private readonly IOptionsService _optionsService;
        private readonly Model.Options.ISetupProtocolSettings _setupProtocolSettings;
        private readonly IViewControllerFactory _viewControllerFactory;
        private readonly Audio.IAudioController _audioController;
        private readonly IOptionsView _view;
        private readonly IWindowsService _windowsService;
        private ISpinnerController _spinnerController;
        private ISkinListController _skinListController;
        private IStoreController _storeController;
        /// <summary>
        /// Set when the skin list closed with a request to open the store, so that closing the
        /// store brings the skin list back.
        /// </summary>
        private bool _skinListWasShown;
        /// <summary>
        /// True from ShowSkinList until the skin list raises Closed; OnClosed passes it to this
        /// controller's own Closed subscribers.
        /// </summary>
        private bool _skinListIsShowing;

        public OptionsController(IViewStack viewStack, IOptionsView view, IWindowsService windowsService,
            IOptionsService optionsService, Model.Options.ISetupProtocolSettings setupProtocolSettings, IViewControllerFactory viewControllerFactory, Audio.IAudioController audioController)
            : base(view, viewStack)
        {
            _windowsService = windowsService;
            _optionsService = optionsService;
            _setupProtocolSettings = setupProtocolSettings;
            _viewControllerFactory = viewControllerFactory;
            _audioController = audioController;
            _view = view;

            _view.ClickableOptionsItemClicked += ViewOnClickableOptionsItemClicked;
            _view.SliderOptionsItemChanged += ViewOnSliderOptionsItemChanged;
        }

        public event Action<bool> Closed;

        /// <summary>
        /// Built by the factory on first use and cached, so every later access and every subscribe
        /// or unsubscribe reaches the same instance; SpinnerController and StoreController below
        /// follow the same pattern.
        /// </summary>
        private ISkinListController SkinListController
        {
            get { return _skinListController ?? (_skinListController = _viewControllerFactory.CreateSkinListController()); }
        }

        private ISpinnerController SpinnerController
        {
            get { return _spinnerController ?? (_spinnerController = _viewControllerFactory.CreateSpinnerController()); }
        }

        private IStoreController StoreController
        {
            get { return _storeController ?? (_storeController = _viewControllerFactory.CreateStoreController()); }
        }

        public override IView View
        {
            get { return _view; }
        }
        public void Show(bool inGame)
        {
            // The view is shown before its items are initialized with the in-game flag.
            ShowView();
            _view.InitializeOptionsItem(inGame);
        }
        /// <summary>
        /// Fires once per ShowSkinList, because it unsubscribes itself; when goToStore is true the
        /// purchase store opens and its close is tracked by StoreControllerOnClosed.
        /// </summary>
        private void SkinListControllerOnClosed(bool goToStore)
        {
            SkinListController.Closed -= SkinListControllerOnClosed;
            if (goToStore)
            {
                StoreController.Show(StoreType.Purchase);
                StoreController.Closed += StoreControllerOnClosed;
                _skinListWasShown = true;
            }
            _skinListIsShowing = false;
        }

        /// <summary>
        /// The argument is ignored; the field set in SkinListControllerOnClosed decides whether the
        /// skin list is shown again.
        /// </summary>
        private void StoreControllerOnClosed(bool skinListWasShown)
        {
            StoreController.Closed -= StoreControllerOnClosed;
            if (_skinListWasShown)
            {
                SkinListController.Show(true);
                _skinListWasShown = true;
            }
        }

        /// <summary>
        /// Hears one close only and unsubscribes itself, because each error window reopens the
        /// input window, which subscribes again.
        /// </summary>
        private void InputWindowControllerOnClosed(WindowButtonType windowButtonType, string name)
        {
            _windowsService.InputWindowController.Closed -= InputWindowControllerOnClosed;
            if (windowButtonType != WindowButtonType.Positive)
            {
                return;
            }
            // The name is trimmed first, so "  ab  " is checked and sent as "ab", and input made
            // only of spaces counts as empty.
            name = name.Trim();
            if (string.IsNullOrEmpty(name))
            {
                _windowsService.MessageWindowController.ShowEmptyNameErrorMessage();
                // Subscribing to the message window's close routes the user back to the input
                // window after the error is dismissed.
                _windowsService.MessageWindowController.Closed += ChangeNameErrorWindowOnClosed;
                return;
            }
            // Both bounds are inclusive: with a minimum of 3 and a maximum of 16, lengths 3 to 16
            // pass and 2 or 17 show the invalid-nickname message.
            if (name.Length < _setupProtocolSettings.MinNicknameLength ||
                name.Length > _setupProtocolSettings.MaxNicknameLength)
            {
                _windowsService.MessageWindowController.ShowInvalidNicknameErrorMessage();
                _windowsService.MessageWindowController.Closed += ChangeNameErrorWindowOnClosed;
                return;
            }

            SpinnerController.Show(WaitingType.Connecting, 3L);
            // Both result handlers are attached before ChangeNickname runs, so a result raised at
            // once is still heard, and each handler detaches both, so an attempt leaves no handler
            // behind.
            _optionsService.ChangeNicknameFailed += OptionsServiceOnChangeNicknameFailed;
            _optionsService.ChangeNicknameSucceeded += OptionsServiceOnChangeNicknameSucceeded;
            _optionsService.ChangeNickname(name);
        }

        private void OptionsServiceOnChangeNicknameFailed(protocol.ActionError actionError)
        {
            SpinnerController.Close();
            _optionsService.ChangeNicknameFailed -= OptionsServiceOnChangeNicknameFailed;
            _optionsService.ChangeNicknameSucceeded -= OptionsServiceOnChangeNicknameSucceeded;

            // Subscribed before the matching message is shown, so every error branch, the default
            // included, leads back to the input window once dismissed.
            _windowsService.MessageWindowController.Closed += ChangeNameErrorWindowOnClosed;

            switch (actionError)
            {
                case protocol.ActionError.InvalidNickname:
                    _windowsService.MessageWindowController.ShowInvalidNicknameErrorMessage();
                    break;
                case protocol.ActionError.BadWord:
                    _windowsService.MessageWindowController.ShowBadWordErrorMessage();
                    break;
                case protocol.ActionError.NicknameAlreadyInUse:
                    _windowsService.MessageWindowController.ShowNicknameAlreadyInUseErrorMessage();
                    break;
                // Any error without its own message shows the generic server error and is logged
                // with its value.
                default:
                    _windowsService.MessageWindowController.ShowInternalServerErrorMessage();
                    Logger.LogError(Logger.LogComponents.Network, "Uncaught error: " + actionError);
                    break;
            }
        }

        private void OptionsServiceOnChangeNicknameSucceeded()
        {
            SpinnerController.Close();
            _optionsService.ChangeNicknameFailed -= OptionsServiceOnChangeNicknameFailed;
            _optionsService.ChangeNicknameSucceeded -= OptionsServiceOnChangeNicknameSucceeded;

            // The view's Initialize runs again once the server accepts the name.
            _view.Initialize();
        }

        private void ChangeNameErrorWindowOnClosed()
        {
            _windowsService.MessageWindowController.Closed -= ChangeNameErrorWindowOnClosed;
            ShowUsernameInputWindow();
        }

        private void ViewOnSliderOptionsItemChanged(SliderOptionsItemType sliderOptionsItemType, float value)
        {
            switch (sliderOptionsItemType)
            {
                case SliderOptionsItemType.ViewDistance:
                    // The slider value is mapped to a whole radius: with MaxChunkletRadius 6 and
                    // value 0 the radius is floor(0 + 2) = 2, with value 1 it is floor(5 + 2) = 7,
                    // one above MaxChunkletRadius.
                    _optionsService.SetChunkletLookRadius(MathU.FloorToInt(((_optionsService.Options.MaxChunkletRadius - 1) * value) + 2));
                    break;

                case SliderOptionsItemType.DarkAreaBrightness:
                    // A linear mapping: value 0 gives 0.845 and value 1 gives about 0.88.
                    _optionsService.SetDarkAreaBrightness(value * 0.034999967f + 0.845f);
                    break;

                default:
                    // A slider type without a case here throws, so a new slider in the view needs
                    // a case added.
                    throw new ArgumentOutOfRangeException("sliderOptionsItemType");
            }
        }

        private void ViewOnClickableOptionsItemClicked(ClickableOptionsItemType clickableOptionsItemType)
        {
            // The click sound plays before the switch, so it plays for every item, even one that
            // throws below.
            _audioController.PlayButtonClick();
            switch (clickableOptionsItemType)
            {
                case ClickableOptionsItemType.UserName:
                    ShowUsernameInputWindow();
                    break;
                case ClickableOptionsItemType.Skin:
                    ShowSkinList();
                    break;
                case ClickableOptionsItemType.EnableSound:
                    // Sound works as a switch: when enabled the volume becomes 0, otherwise it
                    // becomes 0.3.
                    _optionsService.SetSoundVolume(_optionsService.Options.IsSoundEnabled ? 0f : 0.3f);
                    break;
                case ClickableOptionsItemType.EnableClouds:
                    // Each toggle reads the current value from the options and stores its
                    // negation.
                    _optionsService.SetEnableClouds(!_optionsService.Options.EnableClouds);
                    break;
                case ClickableOptionsItemType.DisableNight:
                    _optionsService.SetDisableNight(!_optionsService.Options.DisableNight);
                    break;
                case ClickableOptionsItemType.LockScreenOrientation:
                    _optionsService.SetLockScreenOrientation(!_optionsService.Options.LockScreenOrientation);
                    break;
                case ClickableOptionsItemType.InvertYAxis:
                    _optionsService.SetInvertYAxis(!_optionsService.Options.InvertYAxis);
                    break;
                case ClickableOptionsItemType.EnableAutoJump:
                    _optionsService.SetAutoJump(!_optionsService.Options.AutoJump);
                    break;
                case ClickableOptionsItemType.SplitControls:
                    _optionsService.SetIsSplitControlMode(!_optionsService.Options.IsSplitControlMode);
                    break;
                case ClickableOptionsItemType.LeftHanded:
                    _optionsService.SetIsLeftHandedMode(!_optionsService.Options.IsLeftHandedMode);
                    break;
                case ClickableOptionsItemType.HideModePad:
                    _optionsService.SetHideMovePad(!_optionsService.Options.HideMovePad);
                    break;

                case ClickableOptionsItemType.DefaultTexture:
                    _optionsService.SetTexturePack(Model.Options.TexturePack.Default);
                    break;

                case ClickableOptionsItemType.Pack1Texture:
                    _optionsService.SetTexturePack(Model.Options.TexturePack.Pack1);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("clickableOptionsItemType");
            }
        }

        /// <summary>
        /// The handler is attached before the window is shown; InputWindowControllerOnClosed
        /// detaches it, so each showing gets one handler.
        /// </summary>
        private void ShowUsernameInputWindow()
        {
            _windowsService.InputWindowController.Closed += InputWindowControllerOnClosed;
            // The current nickname fills the field, and the maximum nickname length is passed
            // along with it.
            _windowsService.InputWindowController.ShowUsernameInput(_optionsService.Options.Nickname, _setupProtocolSettings.MaxNicknameLength);
        }

        private void ShowSkinList()
        {
            // The flag and the Closed handler are set before Show, so a close raised while Show
            // runs is still heard.
            _skinListIsShowing = true;
            SkinListController.Closed += SkinListControllerOnClosed;
            SkinListController.Show(true);
        }

        protected override void OnClosed()
        {
            // Options are saved before Closed is raised, so subscribers see the stored state.
            _optionsService.Save();
            OnClosed(_skinListIsShowing);
        }

        private void OnClosed(bool skinListWasShown)
        {
            if (Closed != null)
            {
                Closed(skinListWasShown);
            }
        }
    }
}
