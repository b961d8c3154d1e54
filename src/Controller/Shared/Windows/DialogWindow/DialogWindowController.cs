using System;
using Planet.Enums;
using Planet.Enums.View;
using Planet.View;
using Planet.View.Shared.Windows.DialogWindow;

namespace Planet.Controller.Shared.Windows.DialogWindow
{
    /// <summary>
    /// The shared two-button dialog. Each Show* fills the view with its texts and shows it as a
    /// modal; the button pressed closes it and is reported through Closed.
    /// </summary>
    public class DialogWindowController : ModalBaseViewController, IDialogWindowController
    {
        private readonly IDialogWindowView _view;
        private Action<WindowButtonType> _closed;
        private object _argument;

        public DialogWindowController(IViewStack viewStack, IDialogWindowView view, IModalViewStack modalViewStack)
            : base(view, viewStack, modalViewStack)
        {
            _view = view;
            view.Closed += ViewOnClosed;
        }

        /// <summary>
        /// One-shot: every subscription hears the next close only. The dialog is shared, so each
        /// caller subscribes for the dialog it has just opened and a stale handler never answers
        /// someone else's dialog.
        /// </summary>
        public new event Action<WindowButtonType> Closed
        {
            add { _closed += value; }
            remove { _closed -= value; }
        }

        /// <summary>
        /// Also passes the value the dialog was shown with (the ban time), or null.
        /// </summary>
        public event Action<WindowButtonType, object> ClosedWithArg;

        public override IView View
        {
            get { return _view; }
        }

        public void ShowInternalServerErrorDialog()
        {
            ShowError(LangResources.ActionErrors.InternalServer);
        }

        public void ShowQuitGameDialog()
        {
            Show(LangResources.MainMenu.Quit, LangResources.MainMenu.ExitConfirmation, LangResources.Common.Yes, LangResources.Common.No);
        }

        public void ShowRateUsDialog()
        {
            Show(LangResources.Common.ReviewGame, LangResources.Messages.RateUsMessage, LangResources.Common.ReviewNow, LangResources.Common.Later);
        }

        public void ShowUpdateAvailableDialog()
        {
            Show(LangResources.MainMenu.UpdateAvailable, LangResources.Messages.UpdateAvailable, LangResources.MainMenu.Download, LangResources.Common.Later);
        }

        public void ShowLostConnectionDialog()
        {
            Show(LangResources.Errors.ErrorConnection, LangResources.Errors.ErrorConnectionLost, LangResources.Common.Reconnect, LangResources.MainMenu.Quit);
        }

        public void ShowDoubleLoginErrorDialog()
        {
            ShowError(LangResources.ActionErrors.DoubleLogin);
        }

        /// <summary>
        /// The ban text takes the minutes as {0} and the seconds as {1}.
        /// </summary>
        public void ShowBannedUserErrorDialog(long minutes, long seconds)
        {
            ShowError(string.Format(LangResources.ActionErrors.BannedUser, minutes, seconds), TimeSpan.FromSeconds(minutes * 60 + seconds));
        }

        public void ShowPermanentlyBannedUserErrorDialog()
        {
            ShowError(LangResources.ActionErrors.PermanentlyBannedUser);
        }

        public void ShowDeviceBannedErrorDialog()
        {
            ShowError(LangResources.ActionErrors.DeviceBanned);
        }

        public void ShowUserRemovedErrorDialog()
        {
            ShowError(LangResources.ActionErrors.UserRemoved);
        }

        public void ShowInvalidDeviceIdErrorDialog()
        {
            ShowError(LangResources.ActionErrors.InvalidDeviceId);
        }

        public void ShowInviteFriendsWithoutFacebookDialog()
        {
            Show(LangResources.Common.InviteFriends, LangResources.Messages.InviteFriendsWithoutLoginMessage, LangResources.Messages.LoginAsFacebook, LangResources.Windows.Cancel);
        }

        /// <summary>
        /// Positive offers the coin store.
        /// </summary>
        public void ShowInsufficientFundsMessage()
        {
            Show(LangResources.Store.BuyCoins, LangResources.Store.InsufficientFunds, LangResources.Store.BuyCoins, LangResources.Windows.Cancel);
        }

        public void ShowShareScreenshotWithoutFacebookDialog()
        {
            Show(LangResources.Messages.ShareScreenshot, LangResources.Messages.ShareScreenshotWithoutLoginMessage, LangResources.Messages.FacebookLogin, LangResources.Windows.Cancel);
        }

        public void ShowRecordingVideoWithoutFacebookDialog()
        {
            Show(LangResources.Messages.RecordVideo, LangResources.Messages.RecordingVideoWithoutLoginMessage, LangResources.Messages.FacebookLogin, LangResources.Windows.Cancel);
        }

        /// <summary>
        /// Escape and the negative button reach the view's Closed as Negative, so the close is
        /// handled there only once.
        /// </summary>
        protected override void OnEscapePressed()
        {
        }

        /// <summary>
        /// The dialog leaves the modal stack before anyone hears the answer, so a handler may open
        /// the next window at once.
        /// </summary>
        protected virtual void ViewOnClosed(WindowButtonType windowButtonType)
        {
            Back();
            var closed = _closed;
            _closed = null;
            if (closed != null) closed(windowButtonType);
            var closedWithArg = ClosedWithArg;
            if (closedWithArg != null) closedWithArg(windowButtonType, _argument);
        }

        /// <summary>
        /// Error dialogs answer Positive to try again and Negative to quit.
        /// </summary>
        private void ShowError(string text, object argument = null)
        {
            Show(LangResources.Errors.Error, text, LangResources.Windows.Ok, LangResources.MainMenu.Quit, argument);
        }

        private void Show(string title, string text, string positiveButton, string negativeButton, object argument = null)
        {
            _argument = argument;
            _view.SetParameters(title, text, positiveButton, negativeButton);
            ShowView();
        }
    }
}
