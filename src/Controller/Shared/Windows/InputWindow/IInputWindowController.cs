/*
 * Text input window: ShowUsernameInput takes a nickname and maxChars, and Closed returns the
 * button and a string.
 */
using System;
using Planet.Enums.View;

namespace Planet.Controller.Shared.Windows.InputWindow {
    public interface IInputWindowController {
        event Action<WindowButtonType, string> Closed;
        void ShowUsernameInput(string nickname, int maxChars);
    }
}
