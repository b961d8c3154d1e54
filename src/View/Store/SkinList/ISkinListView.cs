/*
 * Skin list screen. Update fills it with coins, a skin pack, item views and the current skin id,
 * with an optional reset, while the drop-down and items transforms host child views. It supports a
 * registration mode, a back button label, a selected item and a list of drop-down items. It raises
 * events for buying a skin pack and getting more coins.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Map.Item;
using Planet.Model.Store;
using Planet.View.Store.StoreItem;
using Uniject;
using Planet.View.Store.SkinList.SkinListDropDown.SkinListDropDownItem;
using Planet.View.Store.SkinList.SkinListItem;

namespace Planet.View.Store.SkinList
{
    public interface ISkinListView : ITestableComponent, IInteractableView
    {
        event Action BuySkinPackButtonClicked;
        event Action MoreCoinsButtonClicked;

        ITransform DropDownTransform { get; }
        ITransform ItemsTransform { get; }

        void DisableMoreCoinsButton();
		void EnableRegistrationMode(bool state = true);
        void SetBackButtonLabelText(string text);
        void SetDropDownListItems(List<ISkinListDropDownItem> list);
        void SetSelectedItem(ISkinListItem exchangeStoreItem);
        void Update(long coins, IExchangeStoreItem skinPack, List<ISkinListItem> skinListItems, int currentSkinId, bool reset = false);
    }
}
