using System;
using Planet.Controller.Shared.Windows.InputWindow;
using Planet.Enums.View;
using Planet.View;
using Planet.View.Shared.Windows.ScreenshotWindow;
using UnityEngine;

namespace Planet.Controller.Shared.Windows.ScreenshotWindow
{
    /// <summary>
    /// Shows a screenshot with a caption field; Closed reports the button, the caption and the
    /// screenshot.
    /// </summary>
    public class ScreenshotWindowController : InputWindowController, IScreenshotWindowController
    {
        private readonly IScreenshotWindowView _view;

        public ScreenshotWindowController(IViewStack viewStack, IScreenshotWindowView view, IModalViewStack modalViewStack)
            : base(viewStack, view, modalViewStack)
        {
            _view = view;
            view.Closed += ViewOnClosed;
        }

        /// <summary>
        /// A plain event: the screenshot service subscribes once for all its screenshots.
        /// </summary>
        public new event Action<WindowButtonType, string, Texture2D> Closed;

        public void Show(Texture2D texture)
        {
            _view.SetParameters(texture);
            ShowView();
        }

        protected override void ViewOnClosed(WindowButtonType windowButtonType)
        {
        }

        private void ViewOnClosed(WindowButtonType windowButtonType, string message, Texture2D texture)
        {
            Back();
            var closed = Closed;
            if (closed != null) closed(windowButtonType, message, texture);
        }
    }
}
