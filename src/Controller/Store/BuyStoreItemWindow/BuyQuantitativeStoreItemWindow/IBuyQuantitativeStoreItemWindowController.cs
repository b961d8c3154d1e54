/*
 * Internal quantity purchase window whose Closed adds an int. IDialogWindowController is inherited
 * twice, but C# merges it into one set of members.
 */
using System;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Enums.View;

namespace Planet.Controller.Store.BuyStoreItemWindow.BuyQuantitativeStoreItemWindow {
    internal interface IBuyQuantitativeStoreItemWindowController : IDialogWindowController, IBuyStoreItemWindowController {
        event Action<WindowButtonType, int> Closed;
    }
}
