/*
 * Poolable drop-down entry bound to an exchange store item, with height, width, background shade
 * and selection. Initialize's purchased amount and count default to -1, and a click reports a
 * store item.
 */
using System;
using Planet.Model.Map.Item;
using Planet.Model.Store;
using Planet.Tools.Pool;
using Uniject;

namespace Planet.View.Store.SkinList.SkinListDropDown.SkinListDropDownItem
{
    public interface ISkinListDropDownItem : ITestableComponent, IPoolable
    {
        event Action<IExchangeStoreItem> Clicked;

        int Height { get; }
        IExchangeStoreItem Model { get; }
        bool Selected { set; }

        void Initialize(ITransform parent, IExchangeStoreItem model, int purchasedAmount = -1, int count = -1);
        void SetLightBackgroundColor(bool isLight);
        void SetWidth(int width);
    }
}
