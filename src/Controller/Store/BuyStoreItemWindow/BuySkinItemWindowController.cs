/*
 * Holds the skin item offered for purchase and shows it in a dialog window. Show stores the item
 * in Model before the base ShowView and the view display, so a Closed handler can read Model
 * afterwards to learn which item the dialog offered.
 */
using Planet.Controller.Shared.Spinner;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Store;
using Planet.View;
using Planet.View.Store.BuyStoreItemWindow;
using protocol;
using UnityEngine;

namespace Planet.Controller.Store.BuyStoreItemWindow
{
    internal class BuySkinItemWindowController : DialogWindowController, IBuySkinItemWindowController
    {
        readonly IBuySkinItemWindowView _view;

        public BuySkinItemWindowController(IViewStack viewStack, IBuySkinItemWindowView view, IModalViewStack modalViewStack)
            : base(viewStack, view, modalViewStack)
        {
            _view = view;
        }

        public IExchangeStoreItem Model { get; private set; }

        public void Show(IExchangeStoreItem purchaseStoreItem, Texture2D skinPackName, Vector2 textureOffset)
        {
            // Set before showing, so Model is already valid when any close event fires.
            Model = purchaseStoreItem;
            ShowView();
            _view.Show(purchaseStoreItem, skinPackName, textureOffset);
        }
    }
}
