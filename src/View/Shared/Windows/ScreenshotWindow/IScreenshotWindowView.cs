/*
 * Window that shows a screenshot texture set by SetParameters and closes with the pressed button,
 * a string and the texture.
 */
using System;

using Planet.Enums.View;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.InputWindow;
using Planet.View.Shared.Windows.MessageWindow;

using Uniject;

using UnityEngine;

namespace Planet.View.Shared.Windows.ScreenshotWindow
{
    public interface IScreenshotWindowView : ITestableComponent, IInteractableView, IDialogWindowView, IInputWindowView,
        IMessageWindowView
    {
        event Action<WindowButtonType, string, Texture2D> Closed;

        void SetParameters(Texture2D texture);
    }
}
