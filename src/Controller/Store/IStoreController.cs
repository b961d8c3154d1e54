/*
 * Store controller. Parameterless Show uses StoreType.Exchange, the other overload takes an
 * exchange item, and Closed reports a bool.
 */
using System;
using Planet.Enums.View.Store;
using Planet.Model.Store;

namespace Planet.Controller.Store {
    public interface IStoreController : IBaseViewController, IInteractableBaseViewController {
        event Action<bool> Closed;

        void Show(StoreType storeType = StoreType.Exchange);
        void Show(IExchangeStoreItem exchange);
    }
}
