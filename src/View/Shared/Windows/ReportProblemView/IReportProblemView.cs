/*
 * Problem report window set up from an email string that closes with the pressed button and two
 * strings.
 */
using System;

using Planet.Enums.View;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.InputWindow;
using Planet.View.Shared.Windows.MessageWindow;

using Uniject;

namespace Planet.View.Shared.Windows.ReportProblemView
{
	public interface IReportProblemView : ITestableComponent, IInteractableView, IDialogWindowView, IInputWindowView, IMessageWindowView
    {
        event Action<WindowButtonType, string, string> Closed;

        void SetParameters(string email);
    }
}
