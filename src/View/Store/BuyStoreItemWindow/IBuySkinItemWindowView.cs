/*
 * Purchase dialog for a store item, shown with a skin pack texture and its offset.
 */
using Planet.Model.Store;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.MessageWindow;
using Uniject;
using UnityEngine;

namespace Planet.View.Store.BuyStoreItemWindow
{
    public interface IBuySkinItemWindowView : ITestableComponent, IInteractableView, IDialogWindowView, IMessageWindowView
    {
        void Show(IExchangeStoreItem purchaseStoreItem, Texture2D skinPackTexture, Vector2 textureOffset);
    }
}
