using System;
using Planet.Enums;
using Planet.Enums.View;
using Planet.View;
using Planet.View.Shared.Windows.InputWindow;

namespace Planet.Controller.Shared.Windows.InputWindow
{
    /// <summary>
    /// The shared text input window. The button pressed closes it, and Closed reports the button
    /// with the text entered.
    /// </summary>
    public class InputWindowController : ModalBaseViewController, IInputWindowController
    {
        private readonly IInputWindowView _view;
        private Action<WindowButtonType, string> _closed;

        public InputWindowController(IViewStack viewStack, IInputWindowView view, IModalViewStack modalViewStack)
            : base(view, viewStack, modalViewStack)
        {
            _view = view;
            view.Closed += ViewOnClosed;
        }

        /// <summary>
        /// One-shot, as on the dialog: each subscription hears the next close only.
        /// </summary>
        public new event Action<WindowButtonType, string> Closed
        {
            add { _closed += value; }
            remove { _closed -= value; }
        }

        public override IView View
        {
            get { return _view; }
        }

        public void ShowUsernameInput(string nickname, int maxChars)
        {
            _view.SetParameters(LangResources.Messages.EnterNameLabel, LangResources.Messages.EnterNameMessage, nickname,
                LangResources.Windows.Ok, LangResources.Windows.Cancel, maxChars, UIInput.KeyboardType.Default, false, true, false);
            ShowView();
        }

        /// <summary>
        /// Escape and the negative button reach the view's Closed as Negative, so the close is
        /// handled there only once.
        /// </summary>
        protected override void OnEscapePressed()
        {
        }

        /// <summary>
        /// The window leaves the modal stack before the result is reported. Windows whose view
        /// reports more than the text override this and report from their view's own Closed.
        /// </summary>
        protected virtual void ViewOnClosed(WindowButtonType windowButtonType)
        {
            Back();
            var closed = _closed;
            _closed = null;
            if (closed != null) closed(windowButtonType, _view.InputText);
        }
    }
}
