/*
 * Dialog window controller with one Show method per fixed dialog, covering server, login, ban,
 * device and account errors as well as rate-us, quit, update and sharing prompts. Closed reports
 * the pressed WindowButtonType, and ClosedWithArg also passes an object.
 */
using System;
using Planet.Enums.View;

namespace Planet.Controller.Shared.Windows.DialogWindow {
    public interface IDialogWindowController {
        event Action<WindowButtonType> Closed;
        event Action<WindowButtonType, object> ClosedWithArg;

        void ShowInternalServerErrorDialog();
        void ShowQuitGameDialog();
        void ShowRateUsDialog();
        void ShowUpdateAvailableDialog();
        void ShowLostConnectionDialog();
        void ShowDoubleLoginErrorDialog();
        /// <summary>
        /// The ban duration arrives as separate minutes and seconds longs.
        /// </summary>
        void ShowBannedUserErrorDialog(long minutes, long seconds);
        void ShowPermanentlyBannedUserErrorDialog();
        void ShowDeviceBannedErrorDialog();
        void ShowUserRemovedErrorDialog();
        void ShowInvalidDeviceIdErrorDialog();
        void ShowInviteFriendsWithoutFacebookDialog();
        void ShowInsufficientFundsMessage();
        void ShowShareScreenshotWithoutFacebookDialog();
        void ShowRecordingVideoWithoutFacebookDialog();
    }
}
