/*
 * Poolable store item view initialized under a parent with a model and optional amounts defaulting
 * to -1, raising Clicked with a store item.
 */
using System;

using Planet.Model.Map.Item;
using Planet.Model.Store;
using Planet.Tools.Pool;

using Uniject;

namespace Planet.View.Store.StoreItem
{
    public interface IStoreItemView : ITestableComponent, IPoolable
    {
        event Action<IStoreItem> Clicked;

        IStoreItem StoreItem { get; }

        void Initialize(ITransform parent, IStoreItem model, int purchasedAmount = -1, int count = -1);
    }
}
