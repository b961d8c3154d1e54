/*
 * Fills the input window from the saved options and the server settings, then waits for the view's
 * own close, which carries the text and the colour picked. That close takes the window off the
 * stack, stores the colour back into the options and passes all three to whoever subscribed since
 * the last close.
 */
using System;
using System.Globalization;
using Planet.Controller.Shared.Windows.InputWindow;
using Planet.Enums.View;
using Planet.Model.Options;
using Planet.Service.Options;
using Planet.View;
using Planet.View.Shared.Windows.ChatInputWindow;
using UnityEngine;

namespace Planet.Controller.Shared.Windows.ChatInputWindow
{
    /// <summary>
    /// The chat input window: it opens with the colour saved in the options ("r;g;b") and the
    /// server's message length, and keeps the colour picked for the next message.
    /// </summary>
    public class ChatInputWindowController : InputWindowController, IChatInputWindowController
    {
        private readonly IChatInputWindowView _view;
        private readonly IOptionsService _optionsService;
        private readonly ISetupProtocolSettings _setupProtocolSettings;
        private Action<WindowButtonType, string, Color> _closed;

        public ChatInputWindowController(IViewStack viewStack, IChatInputWindowView view, IModalViewStack modalViewStack,
            IOptionsService optionsService, ISetupProtocolSettings setupProtocolSettings)
            : base(viewStack, view, modalViewStack)
        {
            _view = view;
            _optionsService = optionsService;
            _setupProtocolSettings = setupProtocolSettings;
            view.Closed += ViewOnClosed;
        }

        /// <summary>
        /// One-shot: each subscription hears the next close only.
        /// </summary>
        public new event Action<WindowButtonType, string, Color> Closed
        {
            add { _closed += value; }
            remove { _closed -= value; }
        }

        public void ShowChatInput()
        {
            var rgb = _optionsService.Options.ChatMessageColor.Split(';');
            // Unity's three-channel Color sets alpha to 1, and for a saved "0.5;0.2" the missing
            // blue is read as 1.
            var color = new Color(ParseChannel(rgb, 0), ParseChannel(rgb, 1), ParseChannel(rgb, 2));
            _view.SetParameters(color, _setupProtocolSettings.ChatMessageMaxLength);
            ShowView();
        }

        /// <summary>
        /// The base constructor hooks this one-argument handler to the view; leaving it empty means
        /// Back and the report happen once, in the three-argument handler below.
        /// </summary>
        protected override void ViewOnClosed(WindowButtonType windowButtonType)
        {
        }

        private void ViewOnClosed(WindowButtonType windowButtonType, string message, Color color)
        {
            Back();
            // Saved whichever button closed the window; the invariant culture writes "1;0.5;0"
            // with dots, which ParseChannel reads back the same way.
            _optionsService.SetChatMessageColor(string.Format(CultureInfo.InvariantCulture, "{0};{1};{2}", color.r, color.g, color.b));
            // Cleared before the call, so a handler that subscribes again hears the next close,
            // not this one.
            var closed = _closed;
            _closed = null;
            if (closed != null) closed(windowButtonType, message, color);
        }

        /// <summary>
        /// A missing or unreadable channel is full (1).
        /// </summary>
        private static float ParseChannel(string[] rgb, int index)
        {
            float value;
            return index < rgb.Length && float.TryParse(rgb[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 1f;
        }
    }
}
