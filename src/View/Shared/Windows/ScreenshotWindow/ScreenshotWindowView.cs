/*
 * Window for posting a screenshot with a caption of up to 64 characters. SetParameters shows the
 * texture and configures the inherited input. Closing re-raises the base event with the button,
 * the caption and the displayed texture.
 */
using System;
using Planet.Controller;
using Planet.Enums;
using Planet.Enums.View;
using Planet.View.Shared.Windows.InputWindow;
using Planet.View.UIRootInheritor;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.Windows.ScreenshotWindow
{
    public sealed class ScreenshotWindowView : InputWindowView, IScreenshotWindowView
    {
        private const int MaxMessageLength = 64;
        public new event Action<WindowButtonType, string, Texture2D> Closed;

        [Specify("Screenshot")]
        private UITexture _screenshot;

        public ScreenshotWindowView([Resource("Prefabs/View/Shared/Windows/ScreenshotWindow", ScenePath = "UI Root/ModalWindowsPanel")]TestableGameObject obj
            , IDelayedStartLauncher delayedStartLauncher, IUIRootInheritor inheritor, 
            [Resource("Fonts/TTF/Arial")]Font unityFont, [Resource("Fonts/MolotFont")]UIFont nguiFont) : base(obj, delayedStartLauncher, inheritor, unityFont, nguiFont)
        {
            // Keeps the prefab height and sets the width to the screen's aspect ratio in integer
            // math; e.g. height 300 on 1920×1080 gives 576000 / 1080 = 533.
            _screenshot.width = (_screenshot.height*Screen.width)/Screen.height;
            base.Closed += BaseOnClosed;
        }

        private void BaseOnClosed(WindowButtonType windowButtonType)
        {
            // The cast to Texture2D matches the textures set through SetParameters.
            OnClosed(windowButtonType, InputText, (Texture2D) _screenshot.mainTexture);
        }

        private void OnClosed(WindowButtonType buttonType, string message, Texture2D texture)
        {
            var handler = Closed;
            if (handler != null) handler(buttonType, message, texture);
        }

        public void SetParameters(Texture2D texture)
        {
            _screenshot.mainTexture = texture;
            // The caption input starts with label text EnterMessage, Post and Cancel buttons,
            // focus on, single line and a TrueType font.
            SetParameters(LangResources.Messages.ScreenshotName, null, LangResources.Messages.EnterMessage, LangResources.Windows.Post
                , LangResources.Windows.Cancel, MaxMessageLength,UIInput.KeyboardType.Default, false, true, false, true);
        }
    }
}
