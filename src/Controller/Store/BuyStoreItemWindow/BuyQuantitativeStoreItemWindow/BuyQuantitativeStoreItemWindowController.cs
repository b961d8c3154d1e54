using System;
using Planet.Enums.View;
using Planet.Model.Options;
using Planet.Model.Store;
using Planet.View;
using Planet.View.Store.BuyStoreItemWindow.BuyQuantitativeStoreItemWindow;

namespace Planet.Controller.Store.BuyStoreItemWindow.BuyQuantitativeStoreItemWindow
{
    /// <summary>
    /// Purchase dialog with an amount, from one up to as many as the player's coins pay for;
    /// Closed reports the answer with the amount.
    /// </summary>
    internal class BuyQuantitativeStoreItemWindowController : BuyStoreItemWindowController, IBuyQuantitativeStoreItemWindowController
    {
        private readonly IBuyQuantitativeStoreItemWindowView _view;
        private readonly IAccount _account;
        private Action<WindowButtonType, int> _closed;

        public BuyQuantitativeStoreItemWindowController(IViewStack viewStack, IBuyQuantitativeStoreItemWindowView view,
            IModalViewStack modalViewStack, IAccount account)
            : base(viewStack, view, modalViewStack)
        {
            _view = view;
            _account = account;
            // This view reports only through its own Closed, never through the dialog's.
            view.Closed += ViewOnClosed;
        }

        /// <summary>
        /// One-shot, as on the dialog: each subscription hears the next close only.
        /// </summary>
        public new event Action<WindowButtonType, int> Closed
        {
            add { _closed += value; }
            remove { _closed -= value; }
        }

        public override void Show(IExchangeStoreItem purchaseStoreItem)
        {
            var affordable = purchaseStoreItem.Cost > 0 ? _account.Coins / purchaseStoreItem.Cost : 1;
            ShowView();
            _view.Show(purchaseStoreItem, 1, (int) Math.Min(int.MaxValue, Math.Max(1, affordable)));
        }

        private void ViewOnClosed(WindowButtonType windowButtonType, int amount)
        {
            ViewOnClosed(windowButtonType);
            var closed = _closed;
            _closed = null;
            if (closed != null) closed(windowButtonType, amount);
        }
    }
}
