/*
 * Chat input window with a color picker. The chosen color tints the input text while typing, and
 * closing reports the button, the typed text and the picker's color together. SetParameters
 * configures the base input window for a focused single-line message, then moves the window toward
 * the top of the screen.
 */
using System;
using Planet.Controller;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Tools;
using Planet.View.Shared.Windows.InputWindow;
using Planet.View.UIRootInheritor;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.Windows.ChatInputWindow
{
    internal sealed class ChatInputWindowView : InputWindowView, IChatInputWindowView
    {
        /// <summary>
        /// Hides the base Closed; the constructor subscribes to the base event and re-raises it
        /// here with the text and color added.
        /// </summary>
        public new event Action<WindowButtonType, string, Color> Closed;
        [Specify("ColorPicker", CreateIfMissing = true)]
        private ColorPicker _colorPicker;
        [Specify("BackgroundSprite")]
        private UISprite _background;

        public ChatInputWindowView([Resource("Prefabs/View/Shared/Windows/ChatInputWindow", ScenePath = "UI Root/ModalWindowsPanel")]TestableGameObject obj
            , IDelayedStartLauncher delayedStartLauncher, IUIRootInheritor inheritor
            , [Resource("Fonts/TTF/Arial")]Font unityFont, [Resource("Fonts/MolotFont")]UIFont nguiFont) : base(obj, delayedStartLauncher, inheritor, unityFont, nguiFont)
        {
            // Starts from the picker's current color so the text matches the picker before any
            // change.
            InputActiveTextColor = _colorPicker.Color;
            InputLabelColor = _colorPicker.Color;
            _colorPicker.ColorChanged += ColorPickerOnColorChanged;
            base.Closed += BaseOnClosed;
            Obj.Transform.LocalScale = new Vector3(0.8f, 0.8f, 0.8f);
        }

        public void SetParameters(Color color, int maxChars)
        {
            // The positional arguments are: title, no message, label text EnterMessage, Ok and
            // Cancel, maxChars, default keyboard, not a password, focus on, single line, TrueType
            // font. This call resets Position to (0, 0, -200), so the vertical placement below
            // must come after it.
            SetParameters(LangResources.Messages.YourMessage, null, LangResources.Messages.EnterMessage, LangResources.Windows.Ok
                , LangResources.Windows.Cancel, maxChars, UIInput.KeyboardType.Default, false, true, false, true);
            _colorPicker.SetColor(color);
            // y is half the NGUI screen height minus half the background height minus a margin;
            // e.g. 720 high with a 200 background gives 260 minus SmallMargin. x and z keep their
            // current values.
            Position = new Vector3(Obj.Transform.LocalPosition.x,
                Tools.Tools.NGUIScreenResolution.y*0.5f - _background.height*0.5f - Tools.Tools.SmallMargin,
                Obj.Transform.LocalPosition.z);
        }

        private void BaseOnClosed(WindowButtonType windowButtonType)
        {
            OnClosed(windowButtonType, InputText, _colorPicker.Color);
        }

        private void ColorPickerOnColorChanged(Color color)
        {
            InputActiveTextColor = color;
            InputLabelColor = color;
        }

        private void OnClosed(WindowButtonType buttonType, string message, Color color)
        {
            var handler = Closed;
            if (handler != null) handler(buttonType, message, color);
        }
    }
}
