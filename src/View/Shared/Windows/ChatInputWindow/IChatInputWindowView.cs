/*
 * Chat input window that takes a text colour and a character limit defaulting to zero. On close it
 * reports the pressed button, the entered text and the colour.
 */
using System;

using Planet.Enums.View;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.InputWindow;
using Planet.View.Shared.Windows.MessageWindow;

using Uniject;

using UnityEngine;

namespace Planet.View.Shared.Windows.ChatInputWindow
{
	public interface IChatInputWindowView : ITestableComponent, IInteractableView, IDialogWindowView, IInputWindowView, IMessageWindowView
    {
        event Action<WindowButtonType, string, Color> Closed;
        void SetParameters(Color color, int maxChars = 0);
    }
}
