using Planet.Enums;
using Planet.Enums.View;
using Planet.View;
using Planet.View.MainMenu.OnlineHelpView;

namespace Planet.Controller.OnlineHelp
{
    /// <summary>
    /// The help screen. Each topic opens its address, read from the help sheet under the topic's
    /// name with "Url" appended (so each language may point to its own pages); the report topic
    /// opens the report window and sends what the player wrote.
    /// </summary>
    public class OnlineHelpController : InteractableBaseViewController, IOnlineHelpController
    {
        private readonly IOnlineHelpView _view;
        private readonly IViewControllerFactory _viewControllerFactory;

        public OnlineHelpController(IOnlineHelpView view, IViewStack viewStack, IViewControllerFactory viewControllerFactory)
            : base(view, viewStack)
        {
            _view = view;
            _viewControllerFactory = viewControllerFactory;
            _view.ButtonClicked += ViewOnButtonClicked;
        }

        public override IView View
        {
            get { return _view; }
        }

        private void ViewOnButtonClicked(HelpType helpType)
        {
            if (helpType != HelpType.ReportProblem)
            {
                UnityEngine.Application.OpenURL(LangResources.Get(helpType + "Url", Constants.SheetNames.OnlineHelpWindow));
                return;
            }
            var reportWindow = _viewControllerFactory.CreateReportProblemWindowController();
            reportWindow.Closed += ReportWindowOnClosed;
            reportWindow.Show();
        }

        /// <summary>
        /// An empty message sends nothing.
        /// </summary>
        private static void ReportWindowOnClosed(WindowButtonType windowButtonType, string message, string email)
        {
            if (windowButtonType != WindowButtonType.Positive || string.IsNullOrWhiteSpace(message))
            {
                return;
            }
            global::Tools.ProblemReportSender.SendReportAProblem(string.Format("{0}\nE-mail: {1}", message.Trim(), email));
        }
    }
}
