/*
 * Skin list controller. Show() with no arguments binds to the bool overload, because the other
 * overload requires a skin pack. showMoreCoinsButton defaults to true in both overloads.
 */
using System;
using Planet.Model.Store;

namespace Planet.Controller.Store.SkinList {
    public interface ISkinListController : IBaseViewController, IInteractableBaseViewController {
        event Action<bool> Closed;

        void Show(IExchangeStoreItem skinPack, bool showMoreCoinsButton = true);
        void Show(bool showMoreCoinsButton = true);
    }
}
