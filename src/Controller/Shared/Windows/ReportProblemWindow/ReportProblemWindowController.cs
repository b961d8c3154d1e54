/*
 * Shows the problem-report input window with the feedback e-mail prompt. On each view close it
 * steps back and passes the button, message and e-mail to whoever was subscribed at that moment.
 */
using System;
using Planet.Controller.Shared.Windows.InputWindow;
using Planet.Enums;
using Planet.Enums.View;
using Planet.View;
using Planet.View.Shared.Windows.ReportProblemView;

namespace Planet.Controller.Shared.Windows.ReportProblemWindow
{
    /// <summary>
    /// The problem report window; Closed reports the button, the message and the e-mail entered.
    /// </summary>
    public class ReportProblemWindowController : InputWindowController, IReportProblemWindowController
    {
        private readonly IReportProblemView _view;
        private Action<WindowButtonType, string, string> _closed;

        public ReportProblemWindowController(IViewStack viewStack, IReportProblemView view, IModalViewStack modalViewStack)
            : base(viewStack, view, modalViewStack)
        {
            _view = view;
            // The method group resolves to the private three-argument handler by the event's
            // delegate type, not to the empty override.
            view.Closed += ViewOnClosed;
        }

        /// <summary>
        /// One-shot: each subscription hears the next close only.
        /// </summary>
        public new event Action<WindowButtonType, string, string> Closed
        {
            add { _closed += value; }
            remove { _closed -= value; }
        }

        public void Show()
        {
            _view.SetParameters(LangResources.Messages.EmailForFeedback);
            ShowView();
        }

        /// <summary>
        /// The empty body means the inherited one-argument close handling does nothing for this
        /// window.
        /// </summary>
        protected override void ViewOnClosed(WindowButtonType windowButtonType)
        {
        }

        private void ViewOnClosed(WindowButtonType windowButtonType, string message, string email)
        {
            Back();
            // The list is copied and cleared before invoking, so a subscriber that subscribes
            // again inside its callback is kept for the next close instead of being wiped.
            var closed = _closed;
            _closed = null;
            if (closed != null) closed(windowButtonType, message, email);
        }
    }
}
