/*
 * Problem report window: Show takes no arguments, and its own Closed carries the button plus two
 * strings, separate from the inherited Closed.
 */
using System;
using Planet.Controller.Shared.Windows.InputWindow;
using Planet.Enums.View;

namespace Planet.Controller.Shared.Windows.ReportProblemWindow {
    public interface IReportProblemWindowController : IInputWindowController {
        event Action<WindowButtonType, string, string> Closed;
        void Show();
    }
}
