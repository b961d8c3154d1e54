/*
 * Turns each kind of notice into a title, a text and an optional value kept in _argument, then
 * shows the shared view as a modal. Most error messages go through ShowError with the common error
 * title and no value. Bonus, server and purchase messages keep the amount, text or item name so
 * the closing listener can act on it. Closing runs through OnClosed, which reads whatever the last
 * Show stored.
 */
using System;
using Planet.Enums;
using Planet.View;
using Planet.View.Shared.Windows.MessageWindow;

namespace Planet.Controller.Shared.Windows.MessageWindow
{
    /// <summary>
    /// The shared one-button message window. Each Show* fills the view and shows it as a modal;
    /// the button or Escape closes it and raises Closed, then ClosedWithArg with the value the
    /// message was shown with (an amount, a name, an address) or null.
    /// </summary>
    public class MessageWindowController : ModalBaseViewController, IMessageWindowController
    {
        private readonly IMessageWindowView _view;
        /// <summary>
        /// Replaced by every Show, so a message shown without a value sets it back to null; it is
        /// not cleared on close.
        /// </summary>
        private object _argument;

        /// <summary>
        /// No handler is attached to the view's Closed here; the close reaches subscribers through
        /// the OnClosed override.
        /// </summary>
        public MessageWindowController(IViewStack viewStack, IMessageWindowView view, IModalViewStack modalViewStack)
            : base(view, viewStack, modalViewStack)
        {
            _view = view;
        }

        public event Action<object> ClosedWithArg;

        public override IView View
        {
            get { return _view; }
        }

        public void ShowNicknameAlreadyInUseErrorMessage()
        {
            ShowError(LangResources.Errors.ErrorLoginNicknameAlreadyInUse);
        }

        public void ShowTooManyRequestsErrorMessage()
        {
            ShowError(LangResources.ActionErrors.TooManyRequests);
        }

        /// <summary>
        /// The bonus texts take the amount as {0}.
        /// </summary>
        public void ShowRegularBonusMessage(long amount)
        {
            // The amount is used twice: it is formatted into the text and kept as the value, so an
            // amount of 50 shows 50 and ClosedWithArg later gets 50 boxed as a long.
            Show(LangResources.Messages.RegularBonus, string.Format(LangResources.Messages.RegularBonusMessage, amount), amount);
        }

        public void ShowServerMessage(string message)
        {
            // The server's text is both the message shown and the value reported on close.
            Show(LangResources.Messages.Warning, message, message);
        }

        public void ShowTeleportErrorMessage()
        {
            ShowError(LangResources.Errors.TeleportInvalidCoordinates);
        }

        /// <summary>
        /// The warning takes the view distance before the crash as {0} and the lowered one as {1}.
        /// </summary>
        public void ShowApplicationCrashedLastTimeWarning(int startRadius, int finalRadius)
        {
            // Both radii go only into the text; no value is kept, so ClosedWithArg gets null.
            Show(LangResources.Messages.Warning, string.Format(LangResources.Messages.ApplicationCrashedWarning, startRadius, finalRadius));
        }

        public void ShowBadRequestMessage()
        {
            ShowError(LangResources.ActionErrors.InvalidRequest);
        }

        public void ShowBadWordErrorMessage()
        {
            ShowError(LangResources.Errors.BadWord);
        }

        public void ShowInvalidNicknameErrorMessage()
        {
            ShowError(LangResources.ActionErrors.InvalidUsername);
        }

        public void ShowServerPurchaseError()
        {
            ShowError(LangResources.Errors.ServerPurchaseError);
        }

        public void ShowStorePurchaseError()
        {
            ShowError(LangResources.Errors.StorePurchaseError);
        }

        public void ShowFacebookRegistrationBonusMessage(long amount)
        {
            Show(LangResources.Messages.FacebookRegistrationBonus, string.Format(LangResources.Messages.FacebookRegistrationBonusMessage, amount), amount);
        }

        public void ShowInsufficientFundsMessage()
        {
            // Unlike the dialog's version, this one offers no store: it is a plain error with one
            // button.
            ShowError(LangResources.Store.InsufficientFunds);
        }

        public void ShowStoreError()
        {
            ShowError(LangResources.Errors.StoreError);
        }

        public void ShowAlreadyPurchased()
        {
            ShowError(LangResources.Errors.AlreadyPurchased);
        }

        public void ShowEmptyNameErrorMessage()
        {
            ShowError(LangResources.Errors.ErrorLoginNullPlayerName);
        }

        /// <summary>
        /// The market address comes back through ClosedWithArg.
        /// </summary>
        public void ShowCriticalUpdateAvailableMessage(string marketUrl)
        {
            // The only message that names its button; the others pass null and leave the label to
            // the view.
            Show(LangResources.MainMenu.UpdateAvailable, LangResources.Messages.CriticalUpdateAvailable, marketUrl, LangResources.MainMenu.Download);
        }

        public void ShowEnterRoomFailedErrorMessage()
        {
            ShowError(LangResources.Errors.EnterRoomFailed);
        }

        public void ShowFriendSuggestionBonusMessage(long amount)
        {
            Show(LangResources.Messages.FriendSuggestionBonus, string.Format(LangResources.Messages.FriendSuggestionBonusMessage, amount), amount);
        }

        /// <summary>
        /// The purchase texts take the item name as {0}.
        /// </summary>
        public void ShowIOSPurchaseDefferedMessage(string name)
        {
            Show(LangResources.Messages.Warning, string.Format(LangResources.Messages.IOSPurchaseDeferred, name), name);
        }

        public void ShowIOSDeferredPurchaseSucceeded(string name)
        {
            Show(LangResources.Messages.Warning, string.Format(LangResources.Messages.IOSDeferredPurchaseSucceeded, name), name);
        }

        public void ShowIOSDeferredPurchaseFailed(string name)
        {
            // A failed deferred purchase takes the error title but still carries the item name.
            Show(LangResources.Errors.Error, string.Format(LangResources.Messages.IOSDeferredPurchaseFailed, name), name);
        }

        public void ShowDeferredPurchaseProcessed(string name)
        {
            Show(LangResources.Messages.Warning, string.Format(LangResources.Messages.DeferredPurchaseProcessed, name), name);
        }

        public void ShowInternalServerErrorMessage()
        {
            ShowError(LangResources.ActionErrors.InternalServer);
        }

        public void ShowRestoreSessionErrorMessage()
        {
            ShowError(LangResources.ActionErrors.RestoreSessionFailed);
        }

        protected override void OnClosed()
        {
            // Base handling runs first; ClosedWithArg then reads _argument as the last Show left
            // it.
            base.OnClosed();
            var handler = ClosedWithArg;
            if (handler != null) handler(_argument);
        }

        private void ShowError(string text)
        {
            // Errors keep no value and use the default button, so after any of them ClosedWithArg
            // gets null.
            Show(LangResources.Errors.Error, text);
        }

        private void Show(string title, string text, object argument = null, string button = null)
        {
            // Stored before the view is shown, so the close of this message reports its own value.
            _argument = argument;
            _view.SetParameters(title, text, button);
            ShowView();
        }
    }
}
