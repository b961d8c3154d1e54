/*
 * Exchange by int id, with amount defaulting to 1, reports through ExchangeSuccess, or
 * ExchangeFailed with a protocol ActionError. Purchase by string id reports through
 * PurchaseSuccess, PurchaseCanceled, StorePurchaseFailed or ServerPurchaseFailed. Both return
 * void, so results arrive only as events. Ready carries a UnibillState.
 */
namespace Planet.Service.Store
{
    using System;
    using System.Collections.Generic;

    using Model.Store;

    public interface IStoreService
    {
        event Action<IExchangeStoreItem, protocol.ActionError> ExchangeFailed;

        event Action<IExchangeStoreItem> ExchangeSuccess;

        event Action<IPurchaseStoreItem> PurchaseCanceled;

        event Action<IPurchaseStoreItem> PurchaseSuccess;

        event Action<UnibillState> Ready;


        /// <summary>
        /// The bool matches the one IProcessEventService names shouldRetry on
        /// ProcessPurchaseFailedEvent.
        /// </summary>
        event Action<IPurchaseStoreItem, bool> ServerPurchaseFailed;

        event Action<IPurchaseStoreItem> StorePurchaseFailed;

        event Action TransactionRestored;
        
        bool CoinsStoreReady { get; }
        IExchangeStoreItem DefaultSkinPack { get; }
        List<IExchangeStoreItem> Exchanges { get; }
        List<IPurchaseStoreItem> Purchases { get; }
        bool RemoveAdsExchangeAvailable { get; }
        bool RemoveAdsPurchased { get; }
        bool RemoveAdsWithAnyPurchase { get; }

        void Exchange(int exchangeId, int amount = 1);

        void InitializeExchanges();

        void Purchase(string id);
    }
}
