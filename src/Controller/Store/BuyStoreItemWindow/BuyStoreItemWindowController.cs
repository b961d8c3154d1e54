/*
 * Pushes the window with ShowView and only then hands the item to the view. The constructor keeps
 * the typed view beside the base class's own reference.
 */
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Model.Store;
using Planet.View;
using Planet.View.Store.BuyStoreItemWindow;

namespace Planet.Controller.Store.BuyStoreItemWindow
{
    /// <summary>
    /// Confirmation dialog for buying one store item; Closed (inherited) reports the answer.
    /// </summary>
    public class BuyStoreItemWindowController : DialogWindowController, IBuyStoreItemWindowController
    {
        private readonly IBuyStoreItemWindowView _view;

        public BuyStoreItemWindowController(IViewStack viewStack, IBuyStoreItemWindowView view, IModalViewStack modalViewStack)
            : base(viewStack, view, modalViewStack)
        {
            _view = view;
        }

        /// <summary>
        /// Virtual so that the quantitative dialog can replace it and give its own view an amount
        /// range.
        /// </summary>
        public virtual void Show(IExchangeStoreItem purchaseStoreItem)
        {
            ShowView();
            _view.Show(purchaseStoreItem);
        }
    }
}
