/*
 * Problem-report window with two inputs. The separate MessageInput holds the report text, and the
 * inherited text input, limited to 40 characters, holds the value returned as the email. Closing
 * re-raises the base event with the button, the message and that input's text. SetParameters also
 * shows the given email in a label.
 */
using System;
using Planet.Controller;
using Planet.Enums.View;
using Planet.View.Shared.Windows.InputWindow;
using Planet.View.UIRootInheritor;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.Windows.ReportProblemView
{
    public class ReportProblemView : InputWindowView, IReportProblemView
    {
        /// <summary>
        /// Hides the base Closed; the arguments are the button, the message input's value, then the
        /// base input's text.
        /// </summary>
        public new event Action<WindowButtonType,string,string> Closed;
        [Specify("MessageLabel")]
		private UILabel _messageLabel;
        [Specify("EmailFeedbackLabel")]
        private UILabel _emailFeedbackLabel;
		[Specify("MessageInput")]
		private UIInput _messageInput;
        private const int MaxMailChars = 40;
        public ReportProblemView(
            [Resource("Prefabs/View/Shared/Windows/ReportProblem", ScenePath = "UI Root/ModalWindowsPanel")]TestableGameObject obj,
            IDelayedStartLauncher delayedStartLauncher, IUIRootInheritor inheritor, 
            [Resource("Fonts/TTF/Arial")]Font unityFont, [Resource("Fonts/MolotFont")]UIFont nguiFont)
            : base(obj, delayedStartLauncher, inheritor, unityFont, nguiFont)
        {
            base.Closed += BaseOnClosed;
        }
        private void BaseOnClosed(WindowButtonType windowButtonType)
        {
            OnClosed(windowButtonType, _messageInput.value, InputText);
        }

        public void SetParameters(string email)
        {
            _emailFeedbackLabel.text = email;
            // The arguments are: title ProblemReportTitle, message EnterMessage, empty label text,
            // ReportTheProblem and Cancel buttons, a 40-character limit, focus on, single line,
            // TrueType font.
            SetParameters(Enums.LangResources.Messages.ProblemReportTitle, Enums.LangResources.Messages.EnterMessage, string.Empty
                          , Enums.LangResources.Messages.ReportTheProblem, Enums.LangResources.Windows.Cancel, MaxMailChars
                          , UIInput.KeyboardType.Default, false, true, false, true);
        }

        private void OnClosed(WindowButtonType buttonType, string message, string email)
        {
            var handler = Closed;
            if (handler != null) handler(buttonType, message, email);
        }
    }
}
