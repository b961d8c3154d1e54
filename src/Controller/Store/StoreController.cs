/*
 * Drives the store screen in two modes: Exchange, which lists coin-priced items from the store
 * service, and Purchase, which lists coin packs sold through the billing platform. Item views come
 * from a pooled factory and report clicks back here. Purchase items start a billing purchase,
 * while exchange items open the skin list, a quantity window or a single-item window. Store
 * service events close the spinner and show results, checked against the pending item fields. The
 * current and previous modes, reset on every Show, decide whether Escape steps back to Exchange or
 * leaves the store.
 */
using Planet.Controller.Network;
using Planet.Controller.Store.BuyStoreItemWindow;
using Planet.Controller.Store.BuyStoreItemWindow.BuyQuantitativeStoreItemWindow;
using Planet.Controller.Store.SkinList;
using Planet.Controller.Shared.Spinner;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Enums.View.Store;
using Planet.Model.Options;
using Planet.Model.Store;
using Planet.Service.ModalWindowsService;
using Planet.Service.Network;
using Planet.Service.Skin;
using Planet.Service.Store;
using Planet.Tools;
using Planet.View;
using Planet.View.Factory;
using Planet.View.Store;
using Planet.View.Store.StoreItem;
using System;
using System.Linq;
using protocol;

namespace Planet.Controller.Store
{
    internal class StoreController : InteractableBaseViewController, IStoreController
    {
        /// <summary>
        /// Raised from OnClosed with true when the skin list was open as the store closed.
        /// </summary>
        public event Action<bool> Closed;
        private readonly IAccount _account;
        private readonly IBuyQuantitativeStoreItemWindowController _buyQuantitativeStoreItemWindowController;
        private readonly IBuyStoreItemWindowController _buyStoreItemWindowController;
        private readonly IConnectionService _connectionService;
        private readonly IProcessActionService _processActionService;
        private readonly ISkinListController _skinListController;
        private readonly ISkinService _skinService;
        private readonly ISpinnerController _spinnerController;
        private readonly IPoolableFactory<IStoreItemView> _storeItemFactory;
        private readonly IStoreService _storeService;
        private readonly IStoreView _view;
        private readonly IWindowsService _windowsService;
        /// <summary>
        /// Set when the skin list closed by asking for the coin store; Escape from that Purchase
        /// mode then reopens the skin list.
        /// </summary>
        private bool _coinsStoreWasShownFromSkinList;
        /// <summary>
        /// The purchase this controller started; success and server-failure events for any other
        /// item are ignored.
        /// </summary>
        private IPurchaseStoreItem _currentPurchaseStoreItem;
        private StoreType _currentStoreType = StoreType.None;
        /// <summary>
        /// Read from the game state on each Show; Quantitative exchanges are listed only when it is
        /// true.
        /// </summary>
        private bool _inGame;
        /// <summary>
        /// The exchange item awaiting confirmation or a result; cleared once its flow ends, except
        /// when the skin list hands over to the coin store, so Escape can reopen the list for the
        /// same set.
        /// </summary>
        private IExchangeStoreItem _lastExchangeStoreItem;
        /// <summary>
        /// Mode before the latest SetStoreItems call; OnEscapePressed branches on it.
        /// </summary>
        private StoreType _previousStoreType;
        private bool _skinListIsShowing;

        public StoreController(IStoreView view, IViewStack viewStack, IStoreService storeService, IAccount account, IPoolableFactory<IStoreItemView> storeItemFactory, ISpinnerController spinnerController,
                               IBuyStoreItemWindowController buyStoreItemWindowController, IWindowsService windowsService, ISkinListController skinListController, ISkinService skinService,
                               IBuyQuantitativeStoreItemWindowController buyQuantitativeStoreItemWindowController, IProcessActionService processActionService,
                               IConnectionService connectionService)
            : base(view, viewStack)
        {
            _view = view;
            _storeService = storeService;
            _account = account;
            _storeItemFactory = storeItemFactory;
            _spinnerController = spinnerController;
            _buyStoreItemWindowController = buyStoreItemWindowController;
            _windowsService = windowsService;
            _skinListController = skinListController;
            _skinService = skinService;
            _buyQuantitativeStoreItemWindowController = buyQuantitativeStoreItemWindowController;
            _processActionService = processActionService;
            _connectionService = connectionService;

            // These subscriptions are made once and not removed here, so the handlers also run
            // while the view is hidden; most of them return early unless View.IsShown.
            _storeService.ExchangeFailed += StoreServiceOnExchangeFailed;
            _storeService.ExchangeSuccess += StoreServiceOnExchangeSuccess;
            _storeService.PurchaseCanceled += StoreServiceOnPurchaseCanceled;
            _storeService.ServerPurchaseFailed += StoreServiceOnServerPurchaseFailed;
            _storeService.StorePurchaseFailed += StoreServiceOnStorePurchaseFailed;
            _storeService.PurchaseSuccess += StoreServiceOnPurchaseSuccess;
            _view.StoreTypeChanged += ViewOnStoreTypeChanged;
            _account.Updated += AccountOnUpdated;
            // Builds the Exchange list at construction so the view has content before the first
            // Show.
            SetStoreItems(StoreType.Exchange);
        }

        public override IView View
        {
            get
            {
                return _view;
            }
        }

        public override void Close()
        {
            base.Close();

            // Pairs with the subscription made in Show, so repeated Show and Close cycles keep a
            // single spinner handler.
            _spinnerController.Interrupted -= SpinnerControllerOnInterrupted;
            // Close passes true where ShowView passes false.
            _connectionService.ProcessSpinnerInterrupt(true);
            // Dropping the pending purchase turns later success or server-failure events for it
            // into no-ops.
            _currentPurchaseStoreItem = null;
        }

        public override void ShowView(bool back)
        {
            _connectionService.ProcessSpinnerInterrupt(false);
            base.ShowView(back);
            // Refreshes the coin count each time the view is shown, including on return from
            // another view.
            _view.Update(_account.Coins);
        }

        public void Show(StoreType storeType = default(StoreType))
        {
            // Read once per Show, so a game-state change while the store stays open does not
            // change which exchanges are listed.
            _inGame = _processActionService.CheckState(GameState.OnMap);
            // Resetting both modes leaves _previousStoreType at None after the first
            // SetStoreItems, so Escape right after opening closes the store. Example:
            // Show(Exchange), then the view switches to Purchase, making previous Exchange; Escape
            // returns to Exchange and sets previous to Purchase, so a second Escape closes.
            _currentStoreType = _previousStoreType = StoreType.None;

            ShowView();

            _spinnerController.Interrupted += SpinnerControllerOnInterrupted;

            switch (storeType)
            {
                case StoreType.Exchange:
                    SetStoreItems(StoreType.Exchange);
                    break;

                case StoreType.Purchase:
                    SetPurchaseStoreItems();
                    break;

                default:
                    // Only Exchange and Purchase are accepted; any other value, None included,
                    // throws after the view is already shown and the spinner handler attached.
                    throw new ArgumentOutOfRangeException("storeType", storeType, null);
            }
        }

        public void Show(IExchangeStoreItem exchange)
        {
            // Opens Exchange mode first, so the confirmation window or skin list for the item
            // appears over the exchange list.
            Show(StoreType.Exchange);
            Exchange(exchange);
        }

        private void AccountOnUpdated()
        {
            // Account updates while the store is hidden are skipped; ShowView refreshes the coins
            // on return.
            if (_view.IsShown)
            {
                _view.Update(_account.Coins);
            }
        }

        /// <summary>
        /// Serves both the quantity window, which supplies amount, and the single-item window,
        /// whose wrapper relies on the default of 1.
        /// </summary>
        private void BuyStoreItemWindowControllerOnClosed(WindowButtonType windowButtonType, int amount = 1)
        {
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    // If the balance covers the item's Cost, the spinner is shown and the request
                    // sent; the outcome arrives later through the ExchangeSuccess or
                    // ExchangeFailed events.
                    if (_account.Coins >= _lastExchangeStoreItem.Cost)
                    {
                        _spinnerController.Show(WaitingType.None, 3);
                        _storeService.Exchange(_lastExchangeStoreItem.Id, amount);
                    }
                    else
                    {
                        // With too few coins on Google Play, the dialog that leads to the coin
                        // store appears only when that store is ready, and a plain message appears
                        // otherwise; on other platforms the dialog always appears.
                        if (DeviceInfo.IsGooglePlay)
                        {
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
                    break;

                case WindowButtonType.Negative:
                case WindowButtonType.Neutral:
                    break;

                default:
                    // Any other button value throws before _lastExchangeStoreItem is cleared.
                    throw new ArgumentOutOfRangeException("windowButtonType");
            }

            // Each handled button ends the confirmation, so the pending item is dropped; the
            // service events carry their own item.
            _lastExchangeStoreItem = null;
        }

        private void BuyStoreItemWindowControllerOnSingleItemClosed(WindowButtonType windowButtonType)
        {
            BuyStoreItemWindowControllerOnClosed(windowButtonType);
        }

        private void DialogWindowControllerOnClosed(WindowButtonType windowButtonType)
        {
            // Unsubscribes first, so each subscription handles exactly one dialog result;
            // ShowInsufficientFundsDialog and StoreServiceOnExchangeFailed attach it again for
            // each dialog.
            _windowsService.DialogWindowController.Closed -= DialogWindowControllerOnClosed;

            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    // A positive answer to the insufficient funds dialog switches to the coin
                    // packs.
                    SetPurchaseStoreItems();
                    break;

                case WindowButtonType.Negative:
                case WindowButtonType.Neutral:
                    break;

                default:
                    throw new ArgumentOutOfRangeException("windowButtonType");
            }
        }

        private void SkinListControllerOnClosed(bool showPurchaseStore)
        {
            _skinListIsShowing = false;
            // Detached here because ShowSkinList attaches a new subscription each time it opens
            // the list.
            _skinListController.Closed -= SkinListControllerOnClosed;

            // Going to the coin store keeps _lastExchangeStoreItem, which OnEscapePressed hands
            // back to the skin list.
            if (showPurchaseStore)
            {
                SetPurchaseStoreItems();
            }
            else
            {
                _lastExchangeStoreItem = null;
            }

            _coinsStoreWasShownFromSkinList = showPurchaseStore;
        }

        private void SpinnerControllerOnInterrupted(WaitingType waitingType)
        {
            // Leaves the store only when the coin store is not ready, no exchange is pending and
            // the spinner waited with WaitingType.None; any other interruption just abandons the
            // pending exchange.
            if (!_storeService.CoinsStoreReady && _lastExchangeStoreItem == null && waitingType == WaitingType.None)
            {
                Back();
            }
            else
            {
                _lastExchangeStoreItem = null;
            }
        }

        private void StoreItemViewOnClicked(IStoreItem storeItem)
        {
            // Items that are not IPurchaseStoreItem are cast to IExchangeStoreItem; an item
            // implementing neither makes the cast throw InvalidCastException.
            var purchaseItem = storeItem as IPurchaseStoreItem;

            if (purchaseItem != null)
            {
                Purchase(purchaseItem);
            }
            else
            {
                Exchange((IExchangeStoreItem)storeItem);
            }
        }

        private void StoreServiceOnExchangeFailed(IExchangeStoreItem exchangeStoreItem, ActionError actionError)
        {           
            // Failures that arrive while the store is hidden are ignored entirely.
            if (!View.IsShown)
                return;
            _spinnerController.Close();
            switch (actionError)
            {
                // Insufficient balance shows the dialog whose positive answer opens the coin
                // store; every other error shows a generic bad-request message.
                case ActionError.InsufficientBalance:
                    _windowsService.DialogWindowController.ShowInsufficientFundsMessage();
                    _windowsService.DialogWindowController.Closed += DialogWindowControllerOnClosed;
                    break;
                default:
                    _windowsService.MessageWindowController.ShowBadRequestMessage();
                    break;
            }

            _lastExchangeStoreItem = null;
        }

        private void StoreServiceOnExchangeSuccess(IExchangeStoreItem exchangeStoreItem)
        {
            if (View.IsShown)
            {
                _spinnerController.Close();
                _lastExchangeStoreItem = null;
                // Rebuilds the list so purchased states and set counts reflect the exchange.
                SetExchangeStoreItems();
            }
            else
            {
                // While hidden, only Set and Skin exchanges rebuild the list, and only when the
                // skin list opened from this store is showing, so the counts are current when the
                // store reappears.
                if (exchangeStoreItem.Type == ExchangeType.Set || exchangeStoreItem.Type == ExchangeType.Skin)
                {
                    if (_skinListIsShowing)
                    {
                        SetExchangeStoreItems();
                    }
                }
            }
        }

        private void StoreServiceOnPurchaseCanceled(IPurchaseStoreItem purchaseStoreItem)
        {
            if (!View.IsShown)
                return;
            // A cancel is not matched against _currentPurchaseStoreItem; any cancel while the view
            // is shown closes the spinner.
            _spinnerController.Close();
            _currentPurchaseStoreItem = null;
        }

        private void StoreServiceOnPurchaseSuccess(IPurchaseStoreItem purchaseStoreItem)
        {
            if (!View.IsShown)
                return;
            // Events for purchases this controller did not start, or that arrive after Close
            // cleared the field, leave the spinner alone. Example: after Close the field is null,
            // so a success event for any item fails this check and returns.
            if (_currentPurchaseStoreItem != purchaseStoreItem)
                return;
            _spinnerController.Close();
            _currentPurchaseStoreItem = null;
        }

        private void StoreServiceOnServerPurchaseFailed(IPurchaseStoreItem purchaseStoreItem, bool shouldRetry)
        {
            if (!View.IsShown)
                return;
            if (_currentPurchaseStoreItem != purchaseStoreItem)
                return;
            _spinnerController.Close();

            // shouldRetry selects the server error message; otherwise the store error message is
            // shown.
            if (shouldRetry)
            {
                _windowsService.MessageWindowController.ShowServerPurchaseError();
            }
            else
            {
                _windowsService.MessageWindowController.ShowStorePurchaseError();
            }

            _currentPurchaseStoreItem = null;
        }

        private void StoreServiceOnStorePurchaseFailed(IPurchaseStoreItem purchaseStoreItem)
        {
            if (!View.IsShown)
                return;
            // Store-side failures are not matched against the pending purchase, and the pending
            // field is kept.
            _spinnerController.Close();
            _windowsService.MessageWindowController.ShowStorePurchaseError();
        }

        private void ViewOnStoreTypeChanged()
        {
            // Any mode change from the view goes to the coin packs, subject to the readiness check
            // in SetPurchaseStoreItems.
            SetPurchaseStoreItems();
        }

        protected override void OnClosed()
        {
            // Reports whether the skin list was open at the moment the store closed.
            OnClosed(_skinListIsShowing);
        }

        protected override void OnEscapePressed()
        {
            switch (_previousStoreType)
            {
                // Escape from a mode entered out of Exchange returns to Exchange. If the coin
                // store was reached from the skin list, the list is first reopened for the pending
                // set and the pending item then dropped.
                case StoreType.Exchange:
                    if (_coinsStoreWasShownFromSkinList)
                    {
                        ShowSkinList();
                        _lastExchangeStoreItem = null;
                    }

                    SetStoreItems(StoreType.Exchange);
                    break;

                case StoreType.Purchase:
                case StoreType.None:
                    // With a previous mode of Purchase or None there is nothing to step back to,
                    // so the base Escape handling runs.
                    base.OnEscapePressed();
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void Exchange(IExchangeStoreItem storeItem)
        {
            // Stored before branching so the skin list and the confirmation handlers can read it.
            _lastExchangeStoreItem = storeItem;

            switch (storeItem.Type)
            {
                case ExchangeType.Set:
                    ShowSkinList();
                    break;

                case ExchangeType.Skin:
                    // SetExchangeStoreItems never lists single skins, so this branch only logs.
                    Logger.LogError(Logger.LogComponents.Store, "We can't buy skin directly from Store window. This shouldn't happen. ©");
                    break;

                case ExchangeType.Quantitative:
                    // The window is shown before subscribing; the remove-then-add keeps a single
                    // handler across repeated exchanges.
                    _buyQuantitativeStoreItemWindowController.Show(storeItem);

                    _buyQuantitativeStoreItemWindowController.Closed -= BuyStoreItemWindowControllerOnClosed;
                    _buyQuantitativeStoreItemWindowController.Closed += BuyStoreItemWindowControllerOnClosed;
                    break;

                default:
                    // Items of the remaining types are bought once; an owned one only gets a
                    // message.
                    if (storeItem.Purchased)
                    {
                        _windowsService.MessageWindowController.ShowAlreadyPurchased();
                    }
                    else
                    {
                        _buyStoreItemWindowController.Show(storeItem);

                        // The handler is removed before it is added, so only one subscription
                        // stays attached to Closed.
                        _buyStoreItemWindowController.Closed -= BuyStoreItemWindowControllerOnSingleItemClosed;
                        _buyStoreItemWindowController.Closed += BuyStoreItemWindowControllerOnSingleItemClosed;
                    }

                    break;
            }
        }

        private void OnClosed(bool skinListWasShown)
        {
            // Copies the delegate to a local before the null check so the invocation uses that
            // snapshot.
            var handler = Closed;

            if (handler != null)
            {
                handler(skinListWasShown);
            }
        }

        private void Purchase(IPurchaseStoreItem purchase)
        {
            // With the FakeStore billing platform every click buys the purchase whose Sku is
            // "testcoins"; First throws InvalidOperationException if no such purchase exists.
            if (Unibiller.BillingPlatform == Unibill.Impl.BillingPlatform.FakeStore)
            {
                purchase = _storeService.Purchases.First(p => p.Sku == "testcoins");
            }

            // Recorded before the request so the success and failure handlers, which compare
            // against this field, recognise the purchase.
            _currentPurchaseStoreItem = purchase;
       
            _storeService.Purchase(purchase.Sku);
            _spinnerController.Show(WaitingType.None, -1);
        }

        private void SetExchangeStoreItems()
        {
            // Returns the pooled item views before the list is rebuilt.
            _storeItemFactory.ClearItems();

            foreach (var exchange in _storeService.Exchanges)
            {
                // -1 marks a count as not applicable; only Set items fill these in.
                var purchasedItemsCount = -1;
                var skinCount = -1;

                switch (exchange.Type)
                {
                    // Single skins are never listed; they are reached through their set's skin
                    // list.
                    case ExchangeType.Skin:
                        continue;

                    case ExchangeType.Set:
                        // The default skin pack is left out of the list.
                        if (exchange == _storeService.DefaultSkinPack)
                            continue;
                        // Example: a set of 5 skins with 2 purchased is initialised with
                        // purchasedItemsCount 2 and skinCount 5.
                        var bySkinPackId = _skinService.GetSkinsBySkinPackId(exchange.Id);
                        skinCount = bySkinPackId.Count;
                        purchasedItemsCount = bySkinPackId.Count(s => s.Purchased);
                        break;
                    case ExchangeType.Quantitative:
                        // Quantitative items appear only when the store was opened on the map.
                        if (!_inGame)
                        {
                            continue;
                        }

                        break;
                }

                var i = _storeItemFactory.CreateItem();
                i.Clicked += StoreItemViewOnClicked;
                i.Initialize(_view.StoreItemsTransform, exchange, purchasedItemsCount, skinCount);
            }

            // Passes false as the second argument, where Purchase mode passes the remove-ads
            // condition.
            _view.Update(_account.Coins, false);
        }

        private void SetPurchaseStoreItems()
        {
            // When the coin store is not ready the mode stays unchanged; only outside Google Play
            // is an error shown.
            if (_storeService.CoinsStoreReady)
            {
                SetStoreItems(StoreType.Purchase);
            }
            else
            {
                if (!DeviceInfo.IsGooglePlay)
                {
                    _windowsService.MessageWindowController.ShowStoreError();
                }
            }
        }

        private void SetStoreItems(StoreType storeType)
        {
            // The view mode is set before the item lists change.
            _view.SetStoreMode(storeType);

            // On Google Play an unready coin store disables the more-coins button in either mode.
            if (!_storeService.CoinsStoreReady && DeviceInfo.IsGooglePlay)
            {
                _view.DisableMoreCoinsButton();                
            }

            // Shifting the modes here is what lets OnEscapePressed step back one mode.
            _previousStoreType = _currentStoreType;
            _currentStoreType = storeType;

            switch (storeType)
            {
                case StoreType.Purchase:
                    _storeItemFactory.ClearItems();

                    foreach (var i in _storeService.Purchases)
                    {
                        var storeItemView = _storeItemFactory.CreateItem();
                        storeItemView.Initialize(_view.StoreItemsTransform, i, -1, -1);
                        storeItemView.Clicked += StoreItemViewOnClicked;
                    }

                    // The second argument is true only when any purchase removes ads, ads are not
                    // yet removed, and the remove-ads exchange is available.
                    _view.Update(_account.Coins, _storeService.RemoveAdsWithAnyPurchase && !_storeService.RemoveAdsPurchased && _storeService.RemoveAdsExchangeAvailable);
                    break;

                case StoreType.Exchange:
                    SetExchangeStoreItems();
                    break;

                default:
                    // The modes were already shifted when this throws.
                    throw new ArgumentOutOfRangeException("storeType");
            }
        }

        private void ShowInsufficientFundsDialog()
        {
            _windowsService.DialogWindowController.ShowInsufficientFundsMessage();
            // DialogWindowControllerOnClosed removes this subscription when the dialog closes.
            _windowsService.DialogWindowController.Closed += DialogWindowControllerOnClosed;
        }

        private void ShowSkinList()
        {
            // Set before showing so ExchangeSuccess and OnClosed see the list as open;
            // SkinListControllerOnClosed clears it.
            _skinListIsShowing = true;
            _skinListController.Closed += SkinListControllerOnClosed;
            _skinListController.Show(_lastExchangeStoreItem, true);
        }
    }
}
