/*
 * Modal dialog with a window name, a message and optional positive and negative button labels,
 * closing with the type of button pressed.
 */
using System;

using Planet.Enums.View;
using Planet.View.Shared.Windows.MessageWindow;

using Uniject;

namespace Planet.View.Shared.Windows.DialogWindow
{
	public interface IDialogWindowView : ITestableComponent, IInteractableView, IModalWindowViewBase, IMessageWindowView
    {
        event Action<WindowButtonType> Closed;

        void SetParameters(string windowName, string messageText, string positiveButton = null, string negativeButton = null);
    }
}
