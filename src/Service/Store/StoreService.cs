/*
 * Links the store screen to the Unibill billing plugin and to the game server. Coin purchases are
 * started through Unibill. Their receipts are saved in options as deferred purchases and sent to
 * the server for validation. Exchanges (skins, skin packs, the ad-removal item, quantitative
 * items) are sent to the server as actions. The constructor subscribes to server and Unibill
 * events and starts Unibill, whose ready callback fills Purchases; InitializeExchanges fills
 * Exchanges and must run before exchange results arrive. A timer resends unconfirmed receipts
 * until the server accepts them or reports a failure that should not be retried.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;
using Planet.Ads;
using Planet.Enums;
using Planet.Model.Options;
using Planet.Model.Store;
using Planet.Service.Network;
using Planet.Service.Options;
using Planet.Service.Skin;
using Planet.Service.ModalWindowsService;
using Planet.Tools;
using Unibill;
using Unibill.Impl;
using UnityEngine;
using protocol;

namespace Planet.Service.Store
{
    internal class StoreService : IStoreService
    {
        private readonly IAccount _account;
        private readonly IOptionsService _optionsService;
        private readonly IProcessActionService _processActionService;
        private readonly ISetupProtocolSettings _protocolSettings;
        private readonly ISkinService _skinService;
        private readonly IWindowsService _windowsService;

        /// <summary>
        /// Receipts resent in the latest ProcessDeferredPurchases pass. It is rebuilt on every pass
        /// and shrinks as the server confirms them; the timer stops once it is empty.
        /// </summary>
        private List<string> _processingDeferredPurchases;
        private bool _removeAdsPurchased;
        /// <summary>
        /// Retry timer. Each Elapsed resends every receipt still stored in options.
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// Null until RemoveAdsExchangeAvailable is first read. After that the cached answer is
        /// kept, even if a later InitializeExchanges call rebuilds Exchanges.
        /// </summary>
        private bool? _removeAdsExchangeAvailable;

        public event Action<UnibillState> Ready;
        public event Action<IExchangeStoreItem> ExchangeSuccess;
        public event Action<IExchangeStoreItem, ActionError> ExchangeFailed;
        public event Action<IPurchaseStoreItem> PurchaseSuccess;
        public event Action<IPurchaseStoreItem> PurchaseCanceled;
        public event Action<IPurchaseStoreItem, bool> ServerPurchaseFailed;
        public event Action<IPurchaseStoreItem> StorePurchaseFailed;
        public event Action TransactionRestored;

        public bool CoinsStoreReady { get; private set; }
        public IExchangeStoreItem DefaultSkinPack { get; private set; }

        public List<IExchangeStoreItem> Exchanges { get; private set; }
        public List<IPurchaseStoreItem> Purchases { get; private set; }

        public bool RemoveAdsExchangeAvailable
        {
            // The ??= style assignment computes the scan of Exchanges once and stores it. Later
            // reads return the stored value.
            get { return _removeAdsExchangeAvailable ?? (_removeAdsExchangeAvailable = Exchanges.Any(i => i.Type == ExchangeType.ExchangeWithCoItem)).Value; }
        }

        public bool RemoveAdsPurchased
        {
            get { return _removeAdsPurchased; }
            // Setting true disables ads at once through AdsManager. Setting false only clears the
            // flag; it does not turn ads back on.
            private set
            {
                if (value)
                {
                    AdsManager.DisableAds();
                }
                _removeAdsPurchased = value;
            }
        }

        /// <summary>
        /// Copied from protocol settings in UnibillerOnBillerReady, so it stays false until the
        /// biller reports ready.
        /// </summary>
        public bool RemoveAdsWithAnyPurchase { get; private set; }

        public StoreService(
            IProcessActionService processActionService,
            IProcessEventService processEventService,
            ISetupProtocolSettings protocolSettings,
            IAccount account,
            ISkinService skinService,
            IOptionsService optionsService,
            IWindowsService windowsService)
        {
            _protocolSettings = protocolSettings;
            _account = account;
            _skinService = skinService;
            _optionsService = optionsService;
            _windowsService = windowsService;
            _processActionService = processActionService;
            // Server results come back only as an exchange id or a receipt. The handlers map them
            // back to store items through Exchanges, Purchases and the stored deferred purchases.
            processEventService.ExchangeFailedEvent += ProcessEventServiceOnExchangeFailedEvent;
            processEventService.ExchangeSucceededEvent += ProcessEventServiceOnExchangeSucceededEvent;
            processEventService.PurchaseFailed += ProcessEventServiceOnPurchaseFailed;
            processEventService.PurchaseSucceeded += ProcessEventServiceOnPurchaseSucceeded;

            // Unibill events are subscribed before InitializePurchases calls Unibiller.Initialise,
            // so a ready callback raised during initialisation still reaches this instance.
            Unibiller.onBillerReady += UnibillerOnBillerReady;
            Unibiller.onTransactionsRestored += UnibillerOnTransactionsRestored;
            Unibiller.onPurchaseFailed += UnibillerOnPurchaseFailed;
            Unibiller.onPurchaseCompleteEvent += UnibillerOnPurchased;
            Unibiller.onPurchaseDeferred += UnibillerOnOnPurchaseDeferred;
            InitializePurchases();

        }

        /// <summary>
        /// Only sends the request. The outcome arrives through ExchangeSucceededEvent or
        /// ExchangeFailedEvent, whose handlers look up exchangeId in Exchanges.
        /// </summary>
        public void Exchange(int exchangeId, int amount = 1)
        {
            _processActionService.ExchangeAction(exchangeId, amount);
        }

        /// <summary>
        /// Rebuilds Exchanges from scratch on every call. The default pack and the Updated
        /// subscription are created only on the first call, so repeated calls keep one pack
        /// instance and one handler.
        /// </summary>
        public void InitializeExchanges()
        {
            if (DefaultSkinPack == null)
            {
                _account.Updated += AccountOnUpdated;
                DefaultSkinPack = new ExchangeStoreItem(-1, "Default", 0, ExchangeType.SkinPack);
            }

            Exchanges = new List<IExchangeStoreItem> { DefaultSkinPack };

            // Adds one local Skin item per enum value, with price -1. These items sit alongside
            // the server-defined exchanges added below.
            foreach (Planet.Enums.Skin skin in Enum.GetValues(typeof(Planet.Enums.Skin)))
            {
                Exchanges.Add(new ExchangeStoreItem((int)skin, skin.ToString(), -1, ExchangeType.Skin));
            }

            foreach (pExchange exchange in _protocolSettings.Exchanges)
            {
                // Per-iteration copy for the lambdas below. In older C# compilers the foreach
                // variable is shared across iterations, so lambdas capturing it could see a later
                // value.
                pExchange cExchange = exchange;
                ExchangeStoreItem exchangeStoreItem = null;
                switch (cExchange.type)
                {
                    case ExchangeType.ExchangeWithCoItem:
                        string removeAds = LangResources.Store.RemoveAds;
                        // Owned if the account has an exchanged item with this id. Owning it also
                        // sets RemoveAdsPurchased, which disables ads.
                        bool removeAdsPurchised = _account.ExchangedItems.Any(p => p.exchange_id == cExchange.id);
                        if (removeAdsPurchised)
                        {
                            RemoveAdsPurchased = true;
                        }
                        exchangeStoreItem = new ExchangeStoreItem(cExchange, removeAds, removeAdsPurchised);
                        break;

                    case ExchangeType.SkinPack:
                        string skinPackName = LangResources.Get(cExchange.key, "Skins");

                        // A pack's skins are the exchanges whose parent_id equals the pack id. The
                        // pack counts as owned only if every one of them is owned. For example, if
                        // pack 10 has skins 11 and 12 and only 11 is owned, the result is false. A
                        // pack with no children counts as owned.
                        var skins = _protocolSettings.Exchanges.Where(t => t.parent_id == cExchange.id);
                        bool skinPackPurchised = true;
                        foreach (pExchange skin in skins)
                        {
                            pExchange cSkin = skin;
                            if (_account.ExchangedItems.Any(p => p.exchange_id == cSkin.id))
                            {
                                continue;
                            }

                            skinPackPurchised = false;
                            break;
                        }

                        exchangeStoreItem = new ExchangeStoreItem(cExchange, skinPackName, skinPackPurchised);
                        break;

                    case ExchangeType.Skin:
                        string skinName = LangResources.Get(cExchange.key, "Skins");

                        // A skin counts as owned if it was exchanged directly or if its parent
                        // pack was.
                        bool skinPurchised = _account.ExchangedItems.Any(p => p.exchange_id == cExchange.id || p.exchange_id == cExchange.parent_id); ;

                        exchangeStoreItem = new ExchangeStoreItem(cExchange, skinName, skinPurchised);
                        break;

                    case ExchangeType.Quantitative:
                        exchangeStoreItem = new ExchangeStoreItem(cExchange, LangResources.Get(cExchange.key, "Store"), false);
                        break;
                    // Unknown types are only logged; exchangeStoreItem stays null, so the item is
                    // skipped.
                    default:
                        Logger.LogError(Logger.LogComponents.Store, string.Format("There is unknown ExchangeType: {0}", cExchange.type));
                        break;
                }
                if(exchangeStoreItem != null)
                    Exchanges.Add(exchangeStoreItem);
            }
            // The skin service receives the whole list, including the default pack and the enum
            // skins.
            _skinService.Initialize(Exchanges);
        }

        public void Purchase(string id)
        {
            if (!Unibiller.Initialised)
            {
                Logger.LogError(Logger.LogComponents.Store, "Unibiller isn't initialized");
                return;
            }
            // The result arrives later through onPurchaseCompleteEvent, onPurchaseFailed or
            // onPurchaseDeferred.
            Unibiller.initiatePurchase(id, string.Empty);
        }

        /// <summary>
        /// Marks as purchased every exchange the account has exchanged; it never clears the flag.
        /// Ids missing from Exchanges are logged and skipped.
        /// </summary>
        private void AccountOnUpdated()
        {
            foreach (pExchangedItem item in _account.ExchangedItems)
            {
                IExchangeStoreItem purchasedItem =
                    Exchanges.FirstOrDefault(i => i.Id == item.exchange_id);
                if (purchasedItem == null)
                {
                    Logger.LogWarning(Logger.LogComponents.Store,
                        string.Format("Missing exchange in collection with id: {0}", item.exchange_id));
                    continue;
                }
                purchasedItem.Purchased = true;
                if (purchasedItem.Type == ExchangeType.ExchangeWithCoItem)
                {
                    RemoveAdsPurchased = true;
                }
            }
        }

        private void ProcessEventServiceOnExchangeFailedEvent(ActionError actionError, int exchangeId)
        {
            Logger.Log(Logger.LogComponents.Store, string.Format("OnExchangeFailedEvent [error:{0} exchangeId:{1}]", actionError, exchangeId));
            // First throws InvalidOperationException if exchangeId is not in Exchanges, so
            // InitializeExchanges must have run.
            OnExchangeFailed(Exchanges.First(p => p.Id == exchangeId), actionError);
        }

        private void ProcessEventServiceOnExchangeSucceededEvent(int exchangeId)
        {
            Logger.Log(Logger.LogComponents.Store, string.Format("OnExchangeSucceededEvent [exchangeId:{0}]", exchangeId));
            IExchangeStoreItem exchange = Exchanges.First(p => p.Id == exchangeId);
            // The item is marked and the change spread to its pack or skins before listeners are
            // told. This way handlers see consistent ownership.
            exchange.Purchased = true;
            UpdateExchanges(exchange);
            OnExchangeSuccess(exchange);
        }

        private void ProcessEventServiceOnPurchaseFailed(ActionError actionError, string receipt, bool shouldRetry)
        {
            Logger.Log(Logger.LogComponents.Store, string.Format("OnPurchaseFailed [error:{0} receiptId:{1} shouldRetry:{2}]", actionError, receipt, shouldRetry));
            // The receipt is mapped back to its SKU through the map filled in
            // UnibillerOnPurchased. The indexer needs the receipt to still be stored.
            string sku = _optionsService.Options.DeferredPurchases[receipt];
            IPurchaseStoreItem purchase = Purchases.First(p => p.Sku == sku);

            // On retry the receipt stays stored and the timer is made sure to run. Otherwise the
            // receipt is dropped and persisted, so it is never resent.
            if (shouldRetry)
            {
                if (!_timer.Enabled)
                {
                    _timer.Start();
                }
            }
            else
            {
                _optionsService.Options.DeferredPurchases.Remove(receipt);
                _optionsService.SetDeferredPurchases(_optionsService.Options.DeferredPurchases);
            }

            OnServerPurchaseFailed(purchase, shouldRetry);
        }

        /// <summary>
        /// The server may credit several products for one receipt. Each one is found by server
        /// product Id, not by SKU.
        /// </summary>
        private void ProcessEventServiceOnPurchaseSucceeded(string receipt, List<int> productIds)
        {
            foreach (int id in productIds)
            {
                Logger.Log(Logger.LogComponents.Store, string.Format("OnPurchaseSucceeded [receiptId:{0} productId:{1}]", receipt, id));

                IPurchaseStoreItem purchase = Purchases.First(p => p.Id == id);

                OnPurchaseSuccess(purchase);

                // Applies only to receipts resent by a retry pass. The user is told it was
                // processed, and the timer stops once no receipt of that pass remains. After the
                // first product removes the receipt, later products skip this block.
                if (_processingDeferredPurchases.Contains(receipt))
                {
                    string sku = _optionsService.Options.DeferredPurchases[receipt];

                    _processingDeferredPurchases.Remove(receipt);
                    _windowsService.MessageWindowController.ShowDeferredPurchaseProcessed(Purchases.First(p => p.Sku == sku).Name);
                    if (_processingDeferredPurchases.Count == 0)
                    {
                        _timer.Stop();
                    }
                }

                // SKUs stored by UnibillerOnOnPurchaseDeferred are cleared and persisted, and the
                // user is notified of success.
                if (_optionsService.Options.IOSDeferredPurchases.Contains(purchase.Sku))
                {
                    _optionsService.Options.IOSDeferredPurchases.Remove(purchase.Sku);
                    _optionsService.SetIOSDeferredPurchases(_optionsService.Options.IOSDeferredPurchases);
                    _windowsService.MessageWindowController.ShowIOSDeferredPurchaseSucceeded(purchase.Name);
                }
            }
            // The receipt is removed only after the loop, so the lookup inside the loop can still
            // read it.
            _optionsService.Options.DeferredPurchases.Remove(receipt);
            _optionsService.SetDeferredPurchases(_optionsService.Options.DeferredPurchases);
        }

        private void TimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            ProcessDeferredPurchases();
        }

        private void InitializePurchases()
        {
            // Every server product is registered with Unibill as consumable.
            var productIds = new List<Unibill.ProductDefinition>();
            foreach (pProduct product in _protocolSettings.Purchases)
            {
                productIds.Add(new Unibill.ProductDefinition(product.sku, PurchaseType.Consumable));
            }
            Unibiller.Initialise(productIds);

            // Interval in milliseconds, as System.Timers.Timer takes it. The timer must exist
            // before ProcessDeferredPurchases, which may call _timer.Stop.
            _timer = new Timer(_protocolSettings.PurchaseValidationRetryInterval);

            // Receipts left over from earlier sessions are resent right away at startup.
            ProcessDeferredPurchases();

            // The handler is attached after the first direct pass. The timer starts only if
            // receipts are pending.
            _timer.Elapsed += TimerOnElapsed;
            if (_processingDeferredPurchases.Count > 0)
            {
                _timer.Start();
            }
        }

        /// <summary>
        /// Resets the pending list and resends every stored receipt. The debug flag follows the
        /// build type.
        /// </summary>
        private void ProcessDeferredPurchases()
        {
            _processingDeferredPurchases = new List<string>();
            foreach (KeyValuePair<string, string> pair in _optionsService.Options.DeferredPurchases)
            {
                _processingDeferredPurchases.Add(pair.Key);
                _processActionService.PurchaseAction(pair.Key, Debug.isDebugBuild);
            }
            if (_processingDeferredPurchases.Count == 0)
            {
                _timer.Stop();
            }
        }

        /// <summary>
        /// Spreads ownership: a pack marks its skins; a skin marks its pack when all of that pack's
        /// skins are owned; the ad-removal item sets RemoveAdsPurchased.
        /// </summary>
        private void UpdateExchanges(IExchangeStoreItem storeItem)
        {
            Logger.Log(Logger.LogComponents.Store, string.Format("{0} purchased", storeItem.Name));
            switch (storeItem.Type)
            {
                case ExchangeType.SkinPack:
                    foreach (IExchangeStoreItem skin in Exchanges.Where(e => e.ParentId == storeItem.Id))
                    {
                        skin.Purchased = true;
                        Logger.Log(Logger.LogComponents.Store, string.Format("{0} also purchased", skin.Name));
                    }
                    break;


                case ExchangeType.Skin:
                    // The item itself is included and was already marked by the caller. For
                    // example, if pack 10 has skins 11 (owned) and 12 (just bought), all are
                    // owned, so item 10 is marked.
                    bool isAllSkinPack =
                        Exchanges.Where(t => t.ParentId == storeItem.ParentId).All(p => p.Purchased);
                    if (isAllSkinPack)
                    {
                        Logger.Log(Logger.LogComponents.Store, "Bingo! Full skin pack!");
                        // Requires the parent id to exist in Exchanges; First throws otherwise.
                        Exchanges.First(e => e.Id == storeItem.ParentId).Purchased = true;
                    }
                    break;

                case ExchangeType.ExchangeWithCoItem:
                    if (storeItem.Purchased)
                    {
                        RemoveAdsPurchased = true;
                    }
                    break;

            }
        }

        private void UnibillerOnBillerReady(UnibillState state)
        {
            Planet.Tools.Logger.Log(Planet.Tools.Logger.LogComponents.Store, "OnBillerReady " + state);
            // Init errors are logged as plain messages on Google Play and as errors elsewhere.
            if (Unibiller.Errors.Length > 0)
            {
                StringBuilder sb = new StringBuilder(string.Format("There was an error while initializing Unibill({0}).\r\nUnibiller.Errors contains next errors:\r\n", state));
                foreach (UnibillError error in Unibiller.Errors)
                {
                    sb.AppendLine(error.ToString());
                }
                if (DeviceInfo.IsGooglePlay)
                {
                    Planet.Tools.Logger.Log(Planet.Tools.Logger.LogComponents.Store, sb.ToString());
                }
                else
                {
                    Planet.Tools.Logger.LogError(Planet.Tools.Logger.LogComponents.Store, sb.ToString());
                }
            }

            // ToDictionary throws ArgumentException if Unibill returns two items with the same Id.
            Dictionary<string, PurchasableItem> availableItems =
                Unibiller.AllPurchasableItems.ToDictionary(x => x.Id);
            // Replaced on every ready callback. It keeps the order of the server product list and
            // includes only SKUs Unibill knows.
            Purchases = new List<IPurchaseStoreItem>(availableItems.Count);
            foreach (pProduct product in _protocolSettings.Purchases)
            {
                if (!availableItems.ContainsKey(product.sku))
                    continue;

                PurchasableItem availableItem = availableItems[product.sku];
                // In the editor the availability flag is ignored, so all known items are listed.
                if (Unibiller.BillingPlatform != BillingPlatform.UnityEditor && !availableItem.AvailableToPurchase)
                    continue;

                Purchases.Add(new PurchaseStoreItem(product, availableItem));
            }

            if (Purchases.Count == 0)
            {
                if (DeviceInfo.IsGooglePlay)
                {
                    Logger.Log(Logger.LogComponents.Store, "There is no available purchases!");
                }
                else
                {
                    Logger.LogError(Logger.LogComponents.Store, "There is no available purchases!");
                }
            }

            // The cheapest product sets the base rate. With no products, the state is forced to
            // CRITICAL_ERROR.
            IPurchaseStoreItem minPurchase = Purchases.OrderBy(p=>p.Price).FirstOrDefault();
            if (minPurchase == null)
            {
                state = UnibillState.CRITICAL_ERROR;

                Logger.Log(Logger.LogComponents.Store, "Setting state = UnibillState.CRITICAL_ERROR");
            }
            else
            {
                // The revenue-per-price ratio of the cheapest product is passed to every item. For
                // example, price 2 with revenue 100 gives a bonus of 50.
                float bonus = minPurchase.RevenueAmount / minPurchase.Price;
                foreach (IPurchaseStoreItem storeItem in Purchases)
                {
                    storeItem.SetBonusAmount(bonus);
                }
            }

            RemoveAdsWithAnyPurchase = _protocolSettings.RemoveAdsWithAnyPurchase;

            // The store counts as ready unless the state is CRITICAL_ERROR, whether reported by
            // Unibill or set above.
            CoinsStoreReady = state != UnibillState.CRITICAL_ERROR;
            OnBillerReady(state);
        }

        /// <summary>
        /// The deferred SKU is stored persistently, so the later success or failure handler can
        /// notify the user and clear it.
        /// </summary>
        private void UnibillerOnOnPurchaseDeferred(PurchasableItem purchasableItem)
        {
            _windowsService.MessageWindowController.ShowIOSPurchaseDefferedMessage(purchasableItem.name);
            _optionsService.Options.IOSDeferredPurchases.Add(purchasableItem.Id);
            _optionsService.SetIOSDeferredPurchases(_optionsService.Options.IOSDeferredPurchases);
        }

        private void UnibillerOnPurchased(PurchaseEvent e)
        {
            Planet.Tools.Logger.Log(Planet.Tools.Logger.LogComponents.Store, "Id: " + e.PurchasedItem.Id + " Receipt: " + e.Receipt);
            string receipt;
            bool isDebug;
            // In the editor a fixed receipt literal is sent with the debug flag set. On devices
            // the store receipt and the build's debug flag are used.
            if (Unibiller.BillingPlatform == BillingPlatform.UnityEditor)
            {
                receipt =
                    "{\"json\":\"{\\\"orderId\\\":\\\"12999763169054705758.1323176654741931\\\",\\\"packageName\\\":\\\"YOUR_PACKAGE_NAME\\\",\\\"productId\\\":\\\"testcoins\\\",\\\"purchaseTime\\\":1425382277498,\\\"purchaseState\\\":0,\\\"purchaseToken\\\":\\\"YOUR_PURCHASE_TOKEN\\\"}\",\"signature\":\"YOUR_PURCHASE_SIGNATURE\"}";
                isDebug = true;
                Logger.Log(Logger.LogComponents.Store, "UnityEditor test purchase! ActionFactory.CreatePurchaseAction id: testcoins");
            }
            else
            {
                receipt = e.Receipt;
                isDebug = Debug.isDebugBuild;
            }

            // A null or whitespace receipt is reported as a store failure. It is neither stored
            // nor sent to the server.
            if (receipt == null || receipt.Trim() == string.Empty)
            {
                OnStorePurchaseFailed(Purchases.First(p => p.Sku == e.PurchasedItem.Id));
                return;
            }

            // The receipt is persisted before it is sent. If the server fails or the app exits,
            // startup or the timer resends it.
            _optionsService.Options.DeferredPurchases.Add(receipt, e.PurchasedItem.Id);
            _optionsService.SetDeferredPurchases(_optionsService.Options.DeferredPurchases);
            _processActionService.PurchaseAction(receipt, isDebug);
        }

        private void UnibillerOnPurchaseFailed(PurchaseFailedEvent purchaseFailedEvent)
        {
            PurchasableItem purchasedItem = purchaseFailedEvent.PurchasedItem;
            Logger.Log(Logger.LogComponents.Store, string.Format("OnPurchaseFailed [item: {0}; reason: {1}]", purchasedItem, purchaseFailedEvent.Reason));
            // The listed failure reasons become StorePurchaseFailed, and the two cancel reasons
            // become PurchaseCanceled.
            switch (purchaseFailedEvent.Reason)
            {
                case PurchaseFailureReason.FAILED:
                case PurchaseFailureReason.ITEM_UNAVAILABLE:
                case PurchaseFailureReason.PURCHASING_UNAVAILABLE:
                case PurchaseFailureReason.SIGNATURE_INVALID:
                case PurchaseFailureReason.BILLING_UNAVAILABLE:
                case PurchaseFailureReason.PAYMENT_DECLINED_DUE_TO_INSUFFICIENT_FUNDS:
                    Planet.Tools.Logger.Log(Planet.Tools.Logger.LogComponents.Store, string.Format("OnPurchaseFailed [item: {0}; reason: {1}]", purchasedItem, purchaseFailedEvent.Reason));
                    var purchase = Purchases.First(p => p.Sku == purchasedItem.Id);

                    // A failed purchase that had been deferred is cleared from persistent options
                    // and the user is notified.
                    if (_optionsService.Options.IOSDeferredPurchases.Contains(purchasedItem.Id))
                    {
                        _optionsService.Options.IOSDeferredPurchases.Remove(purchase.Sku);
                        _optionsService.SetIOSDeferredPurchases(_optionsService.Options.IOSDeferredPurchases);
                        _windowsService.MessageWindowController.ShowIOSDeferredPurchaseFailed(purchase.Name);
                    }
                    OnStorePurchaseFailed(purchase);
                    break;

                case PurchaseFailureReason.USER_CANCELLED:
                case PurchaseFailureReason.ERR_USER_CANCELED:
                    Planet.Tools.Logger.Log(Planet.Tools.Logger.LogComponents.Store, "OnPurchaseCancelled " + purchasedItem);
                    OnPurchaseCanceled(Purchases.First(p => p.Sku == purchasedItem.Id));
                    break;
                // Any other reason throws inside the Unibill callback.
                default:
                    throw new ArgumentOutOfRangeException();
            }

        }

        /// <summary>
        /// The success flag is ignored; listeners are notified either way.
        /// </summary>
        private void UnibillerOnTransactionsRestored(bool success)
        {
            OnTransactionRestored();
        }

        protected virtual void OnBillerReady(UnibillState state)
        {
            // The delegate is copied to a local so that a subscriber leaving between the null
            // check and the call cannot cause a null invocation. The other On* methods use the
            // same pattern.
            var handler = Ready;
            if (handler != null)
                handler(state);
        }

        protected virtual void OnExchangeSuccess(IExchangeStoreItem item)
        {
            var handler = ExchangeSuccess;
            if (handler != null)
                handler(item);
        }

        protected virtual void OnExchangeFailed(IExchangeStoreItem item, ActionError error)
        {
            var handler = ExchangeFailed;
            if (handler != null)
                handler(item, error);
        }

        protected virtual void OnPurchaseSuccess(IPurchaseStoreItem item)
        {
            var handler = PurchaseSuccess;
            if (handler != null)
                handler(item);
        }

        protected virtual void OnPurchaseCanceled(IPurchaseStoreItem item)
        {
            var handler = PurchaseCanceled;
            if (handler != null)
                handler(item);
        }

        /// <summary>
        /// shouldRetry tells listeners whether the receipt is still stored and will be resent by
        /// the timer.
        /// </summary>
        protected virtual void OnServerPurchaseFailed(IPurchaseStoreItem item, bool shouldRetry)
        {
            var handler = ServerPurchaseFailed;
            if (handler != null)
                handler(item, shouldRetry);
        }

        protected virtual void OnStorePurchaseFailed(IPurchaseStoreItem obj)
        {
            var handler = StorePurchaseFailed;
            if (handler != null)
                handler(obj);
        }

        protected virtual void OnTransactionRestored()
        {
            Action handler = TransactionRestored;
            if (handler != null) handler();
        }
    }
}
