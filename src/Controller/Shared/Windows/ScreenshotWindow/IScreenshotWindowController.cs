/*
 * Screenshot window: Show takes a Texture2D, and its own Closed returns the button, a string and a
 * Texture2D.
 */
using System;
using Planet.Controller.Shared.Windows.InputWindow;
using Planet.Enums.View;
using UnityEngine;

namespace Planet.Controller.Shared.Windows.ScreenshotWindow {
    public interface IScreenshotWindowController : IInputWindowController {
        event Action<WindowButtonType, string, Texture2D> Closed;
        void Show(Texture2D texture);
    }
}
