/*
 * Chat input window. Its Closed event adds a Color and is a separate member from the inherited
 * two-argument Closed.
 */
using System;
using Planet.Controller.Shared.Windows.InputWindow;
using Planet.Enums.View;
using UnityEngine;

namespace Planet.Controller.Shared.Windows.ChatInputWindow {
    public interface IChatInputWindowController : IInputWindowController {
        event Action<WindowButtonType, string, Color> Closed;
        void ShowChatInput();
    }
}
