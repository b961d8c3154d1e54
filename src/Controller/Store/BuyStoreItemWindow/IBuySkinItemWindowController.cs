/*
 * Skin purchase window. Show takes the store item, a Texture2D passed as skinPackName, and a
 * Vector2 texture offset. Model returns an IExchangeStoreItem.
 */
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Model.Store;
using UnityEngine;

namespace Planet.Controller.Store.BuyStoreItemWindow {
    public interface IBuySkinItemWindowController : IDialogWindowController {
        IExchangeStoreItem Model { get; }

        void Show(IExchangeStoreItem purchaseStoreItem, Texture2D skinPackName, Vector2 textureOffset);
    }
}
