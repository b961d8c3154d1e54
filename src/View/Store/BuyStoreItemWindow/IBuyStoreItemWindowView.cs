/*
 * Purchase dialog shown for one exchange store item; the quantitative buy dialog extends this
 * contract.
 */
using Planet.Model.Store;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.MessageWindow;

using Uniject;

namespace Planet.View.Store.BuyStoreItemWindow
{
    public interface IBuyStoreItemWindowView : ITestableComponent, IInteractableView, IDialogWindowView, IMessageWindowView
    {
        void Show(IExchangeStoreItem exchangeStoreItem);
    }
}
