/*
 * Store screen with a store type mode, a transform that hosts item views, and coin updates,
 * optionally also passing a remove-ads flag.
 */
using System;
using Planet.Enums.View.Store;
using Uniject;

namespace Planet.View.Store
{
    public interface IStoreView : ITestableComponent, IInteractableView
    {
        event Action StoreTypeChanged;

        Uniject.ITransform StoreItemsTransform { get; }

        void DisableMoreCoinsButton();

        void SetStoreMode(StoreType storeType);

        void Update(long coins);
        void Update(long coins, bool removeAdsWithAnyPurchase);
    }
}
