/*
 * Internal purchase dialog for a store item with an amount between a given minimum and maximum. It
 * extends the plain buy dialog and closes with the pressed button and an integer.
 */
using System;
using Planet.Enums.View;
using Planet.Model.Store;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.MessageWindow;

using Uniject;

namespace Planet.View.Store.BuyStoreItemWindow.BuyQuantitativeStoreItemWindow
{
    interface IBuyQuantitativeStoreItemWindowView : ITestableComponent, IInteractableView, IDialogWindowView, IMessageWindowView, IBuyStoreItemWindowView
    {
        event Action<WindowButtonType, int> Closed;
        void Show(IExchangeStoreItem exchangeStoreItem, int minValue, int maxValue);
    }
}
