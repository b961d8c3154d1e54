/*
 * Drives the skin store screen. A drop-down lists the skin packs, and a grid of pooled items shows
 * the skins of the chosen pack; the grid is rebuilt when a pack is picked, the account updates or
 * an exchange succeeds. Picking an owned skin only marks it as selected. Picking an unowned skin
 * opens a buy dialog, and its Positive answer leads to Exchange, which either asks the store
 * service to spend coins or opens an insufficient-funds prompt. The selected skin is saved through
 * the options service only on Back. Each dialog's Closed handler is attached right after the
 * dialog is shown and detaches itself on its first call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Controller.Network;
using Planet.Controller.Shared;
using Planet.Controller.Shared.Spinner;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Controller.Shared.Windows.MessageWindow;
using Planet.Controller.Store.BuyStoreItemWindow;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Atlas;
using Planet.Model.Options;
using Planet.Model.Store;
using Planet.Service.ModalWindowsService;
using Planet.Service.Options;
using Planet.Service.Skin;
using Planet.Service.Store;
using Planet.Tools;
using Planet.View;
using Planet.View.Factory;
using Planet.View.Shared.PlayerIcon;
using Planet.View.Store.SkinList;
using Planet.View.Store.SkinList.SkinListDropDown.SkinListDropDownItem;
using Planet.View.Store.SkinList.SkinListItem;
using protocol;
using UnityEngine;

namespace Planet.Controller.Store.SkinList
{
    internal class SkinListController : InteractableBaseViewController, ISkinListController
    {
        readonly IAccount _account;
        readonly IAtlasResources _atlasResources;
        readonly IBuySkinItemWindowController _buySkinItemWindowController;
        readonly IBuyStoreItemWindowController _buyStoreItemWindowController;
        readonly IConnectionService _connectionService;
        readonly IOptionsService _optionsService;
        readonly IPoolableFactory<ISkinListDropDownItem> _skinListDropDownItemFactory;
        readonly IPoolableFactory<ISkinListItem> _skinListItemFactory;
        readonly ISkinService _skinService;
        readonly ISpinnerController _spinnerController;
        readonly IStoreService _storeService;
        readonly ISkinListView _view;
        readonly IWindowsService _windowsService;
        /// <summary>
        /// Set by NeedMoreCoins and cleared on every Show; GoBack passes it to Closed listeners so
        /// they know the player left to get coins.
        /// </summary>
        bool _coinsClicked;
        /// <summary>
        /// Pack the grid currently shows; it is the pack the buy-pack button buys and the pack
        /// redrawn after account updates or exchanges.
        /// </summary>
        IExchangeStoreItem _lastSkinPack;
        /// <summary>
        /// Highlighted skin, which starts as the account's current skin; Back compares it with the
        /// account to decide whether to save.
        /// </summary>
        int _selectedSkinId;

        public SkinListController(ISkinListView view, IViewStack viewStack, IAccount account, IStoreService storeService, IPoolableFactory<ISkinListDropDownItem> skinListDropDownItemFactory, IPoolableFactory<ISkinListItem> skinListItemFactory, IBuySkinItemWindowController buySkinItemWindowController, ISpinnerController spinnerController, IWindowsService windowsService, IBuyStoreItemWindowController buyStoreItemWindowController, IOptionsService optionsService, ISkinService skinService, IAtlasResources atlasResources, IConnectionService connectionService)
            : base(view, viewStack)
        {
            _view = view;
            _account = account;
            _storeService = storeService;
            _skinListDropDownItemFactory = skinListDropDownItemFactory;
            _skinListItemFactory = skinListItemFactory;
            _buySkinItemWindowController = buySkinItemWindowController;
            _spinnerController = spinnerController;
            _windowsService = windowsService;
            _buyStoreItemWindowController = buyStoreItemWindowController;
            _optionsService = optionsService;
            _skinService = skinService;
            _atlasResources = atlasResources;
            _connectionService = connectionService;

            _account.Updated += AccountOnUpdated;
            _view.MoreCoinsButtonClicked += ViewOnMoreCoinsButtonClicked;
            _view.BuySkinPackButtonClicked += ViewOnBuySkinPackButtonClicked;
            _storeService.ExchangeFailed += StoreServiceOnExchangeFailed;
            _storeService.ExchangeSuccess += StoreServiceOnExchangeSuccess;

            // Built once here, before the first Show, and rebuilt after each successful exchange
            // so the purchased counts stay current.
            InitializeDropDown();
        }

        public event Action<bool> Closed;

        public override IView View
        {
            get { return _view; }
        }

        public void Show(IExchangeStoreItem skinPack, bool showMoreCoinsButton = true)
        {
            _selectedSkinId = _account.Skin;
            _coinsClicked = false;
            // Registration mode ignores the passed pack and always opens on the store's default
            // pack.
            if (!showMoreCoinsButton) skinPack = _storeService.DefaultSkinPack;
            _view.EnableRegistrationMode(!showMoreCoinsButton);
            // The coins button is disabled only on Google Play while the coins store is not ready;
            // other platforms keep it enabled.
            if (!_storeService.CoinsStoreReady && DeviceInfo.IsGooglePlay)
            {
                _view.DisableMoreCoinsButton();
            }
            ShowView();
            UpdateView(skinPack);
            _view.SetBackButtonLabelText(LangResources.Windows.Back);
            // Paired with ProcessSpinnerInterrupt(true) in GoBack, so the setting holds exactly
            // while this screen is open.
            _connectionService.ProcessSpinnerInterrupt(false);
        }

        public void Show(bool showMoreCoinsButton = true)
        {
            // Opens on the pack that contains the skin saved in the options, then replaces the
            // Back label set by the inner Show with Done.
            Show(_skinService.GetSkinPackBySkinId(_optionsService.Options.Skin), showMoreCoinsButton);
            _view.SetBackButtonLabelText(LangResources.Common.Done);
        }

        void AccountOnUpdated()
        {
            // Updates that arrive while the screen is hidden are skipped; the next Show rebuilds
            // the grid anyway.
            if (!_view.IsShown) return;
            UpdateView(_lastSkinPack);
        }

        void BuySkinItemWindowControllerOnClosed(WindowButtonType windowButtonType)
        {
            _buySkinItemWindowController.Closed -= BuySkinItemWindowControllerOnClosed;
            // Resumes the item animations paused in ItemOnClicked, whichever button closed the
            // dialog.
            foreach (ISkinListItem item in _skinListItemFactory)
            {
                item.SetAnimationState(true);
            }
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    // This is the unowned skin passed to the dialog in ItemOnClicked.
                    IExchangeStoreItem exchangeStoreItem = _buySkinItemWindowController.Model;
                    Exchange(exchangeStoreItem);
                    break;
                case WindowButtonType.Negative:
                    break;
                default:
                    // Only Positive and Negative are accepted here; a Neutral result would throw,
                    // although the pack dialog below accepts it.
                    throw new ArgumentOutOfRangeException("windowButtonType", windowButtonType, null);
            }
        }

        void BuyStoreItemWindowControllerOnClosed(WindowButtonType buttonType)
        {
            _buyStoreItemWindowController.Closed -= BuyStoreItemWindowControllerOnClosed;
            switch (buttonType)
            {
                case WindowButtonType.Positive:
                    // Buys the whole pack currently shown, not a single skin.
                    Exchange(_lastSkinPack);
                    break;
                case WindowButtonType.Negative:
                    break;
                case WindowButtonType.Neutral:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("buttonType", buttonType, null);
            }
        }

        void DialogWindowControllerOnClosed(WindowButtonType windowButtonType)
        {
            _windowsService.DialogWindowController.Closed -= DialogWindowControllerOnClosed;
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    // Positive on the insufficient-funds dialog means the player wants coins, so
                    // the screen closes with the coins flag set.
                    NeedMoreCoins();
                    break;
                case WindowButtonType.Negative:
                case WindowButtonType.Neutral:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("windowButtonType");
            }
        }

        void OptionsServiceOnChangeSkinFailed(ActionError actionError)
        {
            // The screen stays open on failure. The handlers stay attached, and UpdateSkin
            // detaches them before attaching again, so a retry does not double them.
            _spinnerController.Close();
            _windowsService.MessageWindowController.ShowBadRequestMessage();
            Logger.LogWarning(Logger.LogComponents.Store, string.Format("OptionsServiceOnChangeSkinFailed: {0}", actionError));
        }

        void OptionsServiceOnChangeSkinSucceeded()
        {
            GoBack();
        }

        void SkinListDropDownItemOnClicked(IExchangeStoreItem skinPack)
        {
            UpdateView(skinPack, true);
        }

        void StoreServiceOnExchangeFailed(IExchangeStoreItem exchangeStoreItem, ActionError actionError)
        {
            _spinnerController.Close();
            // Only a coin shortage offers the route to buy coins; any other error shows the
            // generic bad-request message.
            switch (actionError)
            {
                case ActionError.NotEnoughCoinsError:
                    _windowsService.DialogWindowController.ShowInsufficientFundsMessage();
                    _windowsService.DialogWindowController.Closed += DialogWindowControllerOnClosed;
                    break;
                default:
                    _windowsService.MessageWindowController.ShowBadRequestMessage();
                    break;
            }
        }

        void StoreServiceOnExchangeSuccess(IExchangeStoreItem exchangeStoreItem)
        {
            _spinnerController.Close();
            // Only a single-skin purchase moves the selection to the bought skin; buying a pack
            // keeps the current selection.
            if (exchangeStoreItem.Type == ExchangeType.SkinsStoreItemType)
            {
                _selectedSkinId = exchangeStoreItem.Id;
            }
            // Rebuilds the drop-down counts and the grid's Purchased flags from the service's
            // updated data.
            InitializeDropDown();
            UpdateView(_lastSkinPack);
        }

        void ViewOnBuySkinPackButtonClicked()
        {
            _buyStoreItemWindowController.Show(_lastSkinPack);
            _buyStoreItemWindowController.Closed += BuyStoreItemWindowControllerOnClosed;
        }

        void ViewOnMoreCoinsButtonClicked()
        {
            NeedMoreCoins();
        }

        protected override void Back()
        {
            // A changed selection is saved first, and GoBack then runs from the ChangeSkin success
            // handler; if nothing changed, the screen leaves at once.
            if (_account.Skin != _selectedSkinId)
                UpdateSkin(_selectedSkinId);
            else
                GoBack();
        }

        void Exchange(IExchangeStoreItem exchangeStoreItem)
        {
            // Coins are checked locally before any request is sent. For example, 50 coins against
            // a cost of 80 skips the request and takes the insufficient-funds branches below.
            if (_account.Coins >= exchangeStoreItem.Cost)
            {
                // The spinner is closed by the ExchangeSuccess or ExchangeFailed handler.
                _spinnerController.Show(WaitingType.None, 3);
                _storeService.Exchange(exchangeStoreItem.Id);
            }
            else if (DeviceInfo.IsGooglePlay)
            {
                // With no ready coins store on Google Play, only a message is shown, because the
                // dialog's Positive answer would lead to buying coins.
                if (_storeService.CoinsStoreReady)
                {
                    ShowInsufficientFundsDialog();
                }
                else
                {
                    _windowsService.MessageWindowController.ShowInsufficientFundsMessage();
                }
            }
            else
            {
                ShowInsufficientFundsDialog();
            }
        }

        void GoBack()
        {
            // The options handlers are detached so that later skin changes made elsewhere cannot
            // close this screen again.
            _connectionService.ProcessSpinnerInterrupt(true);
            _optionsService.ChangeSkinSucceeded -= OptionsServiceOnChangeSkinSucceeded;
            _optionsService.ChangeSkinFailed -= OptionsServiceOnChangeSkinFailed;
            _spinnerController.Close();
            // The base Back runs before Closed is raised, so listeners see the screen already
            // removed.
            base.Back();
            OnClosed(_coinsClicked);
        }

        void InitializeDropDown()
        {
            var skinListDropDownItems = new List<ISkinListDropDownItem>();
            _skinListDropDownItemFactory.ClearItems();
            foreach (IExchangeStoreItem skinPack in _skinService.SkinsPacks.Values)
            {
                ISkinListDropDownItem skinListItem = _skinListDropDownItemFactory.CreateItem();
                List<IExchangeStoreItem> skins = _skinService.GetSkinsBySkinPackId(skinPack.Id);
                // The default pack gets -1 for both counts; other packs get real numbers, e.g. 6
                // skins with 2 owned gives purchased 2 and skinCount 6.
                int skinCount = -1;
                int purchased = -1;
                if (skinPack != _storeService.DefaultSkinPack)
                {
                    skinCount = skins.Count;
                    purchased = skins.Count(i => i.Purchased);
                }
                skinListItem.Initialize(_view.DropDownTransform, skinPack, purchased, skinCount);
                skinListItem.Clicked += SkinListDropDownItemOnClicked;
                skinListDropDownItems.Add(skinListItem);
            }
            _view.SetDropDownListItems(skinListDropDownItems);
        }

        void ItemOnClicked(ISkinListItem item, Texture2D skinPackTexture, Vector2 textureOffset)
        {
            // An owned skin is only highlighted here; it is saved through the options service when
            // the player goes back.
            if (item.Purchased)
            {
                _selectedSkinId = item.Model.Id;
                _view.SetSelectedItem(item);
            }
            else
            {
                // Item animations pause while the buy dialog is open and resume in
                // BuySkinItemWindowControllerOnClosed.
                foreach (ISkinListItem skinListItem in _skinListItemFactory)
                {
                    skinListItem.SetAnimationState(false);
                }
                _buySkinItemWindowController.Show(item.Model, skinPackTexture, textureOffset);
                _buySkinItemWindowController.Closed += BuySkinItemWindowControllerOnClosed;
            }
        }

        void NeedMoreCoins()
        {
            _coinsClicked = true;
            // Leaves through Back, so a changed skin selection is still saved before the screen
            // closes.
            Back();
        }

        void OnClosed(bool isMoreCoinsClicked)
        {
            Action<bool> handler = Closed;
            if (handler != null) handler(isMoreCoinsClicked);
        }

        void ShowInsufficientFundsDialog()
        {
            _windowsService.DialogWindowController.ShowInsufficientFundsMessage();
            _windowsService.DialogWindowController.Closed += DialogWindowControllerOnClosed;
        }

        void UpdateSkin(int skinId)
        {
            // Detaching before attaching keeps exactly one subscription of each handler, even when
            // Back runs again after a failure.
            _spinnerController.Show(WaitingType.None, 3);
            _optionsService.ChangeSkinSucceeded -= OptionsServiceOnChangeSkinSucceeded;
            _optionsService.ChangeSkinFailed -= OptionsServiceOnChangeSkinFailed;
            _optionsService.ChangeSkinSucceeded += OptionsServiceOnChangeSkinSucceeded;
            _optionsService.ChangeSkinFailed += OptionsServiceOnChangeSkinFailed;
            _optionsService.ChangeSkin(skinId);
        }

        void UpdateView(IExchangeStoreItem skinPack, bool reset = false)
        {
            // A null pack leaves both the grid and _lastSkinPack unchanged.
            if(skinPack == null) return;
            _skinListItemFactory.ClearItems();
            var items = new List<ISkinListItem>();
            List<IExchangeStoreItem> skins = _skinService.Skins[skinPack.Id];
            for (var i = 0; i < skins.Count; i++)
            {
                IExchangeStoreItem skin = skins[i];
                ISkinListItem item = _skinListItemFactory.CreateItem();
                // Only the offset is taken from this pair; the texture comes from the atlas by the
                // pack's key, so every item in the pack shares one texture.
                Couple<Texture2D, Vector2> skinPackAndTextureOffsetById = _skinService.GetSkinPackAndOffsetBySkinId(skin.Id);
                Vector2 textureOffset = skinPackAndTextureOffsetById.Second;
                Texture2D skinTexture = _atlasResources.GetSkinTextureByName(skinPack.Key);
                item.Initialize(_view.ItemsTransform,skinTexture, textureOffset, skin);
                // item, skinTexture and textureOffset are declared inside the loop, so each
                // closure captures its own skin's values.
                item.Clicked += () => ItemOnClicked(item, skinTexture, textureOffset);
                items.Add(item);
            }
            // The last argument is true when the pack differs from the previous one or a reset is
            // requested; drop-down clicks always request a reset, while account updates redraw the
            // same pack with false.
            _view.Update(_account.Coins, skinPack, items, _selectedSkinId, reset || _lastSkinPack != skinPack);
            // Assigned after Update so that the comparison above uses the previous pack.
            _lastSkinPack = skinPack;
        }
    }
}
