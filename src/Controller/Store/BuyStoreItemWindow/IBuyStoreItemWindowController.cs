/*
 * Purchase window built on the dialog contract, shown for one IExchangeStoreItem.
 */
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Model.Store;

namespace Planet.Controller.Store.BuyStoreItemWindow {
    public interface IBuyStoreItemWindowController : IDialogWindowController {
        void Show(IExchangeStoreItem purchaseStoreItem);
    }
}
