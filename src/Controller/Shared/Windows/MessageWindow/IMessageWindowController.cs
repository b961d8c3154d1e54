/*
 * Message window controller with one Show method per fixed message. The messages cover request,
 * nickname, purchase, store and server errors, bonus amounts, update and crash warnings, and
 * deferred purchase outcomes. ClosedWithArg passes an object back to subscribers.
 */
using System;

namespace Planet.Controller.Shared.Windows.MessageWindow {
    public interface IMessageWindowController : IBaseViewController, IInteractableBaseViewController {
        event Action<object> ClosedWithArg;

        void ShowNicknameAlreadyInUseErrorMessage();
        void ShowTooManyRequestsErrorMessage();
        /// <summary>
        /// Bonus messages take their amount as a long.
        /// </summary>
        void ShowRegularBonusMessage(long amount);
        void ShowServerMessage(string message);
        void ShowTeleportErrorMessage();
        /// <summary>
        /// Takes a start radius and a final radius as ints.
        /// </summary>
        void ShowApplicationCrashedLastTimeWarning(int startRadius, int finalRadius);
        void ShowBadRequestMessage();
        void ShowBadWordErrorMessage();
        void ShowInvalidNicknameErrorMessage();
        void ShowServerPurchaseError();
        void ShowStorePurchaseError();
        void ShowFacebookRegistrationBonusMessage(long amount);
        void ShowInsufficientFundsMessage();
        void ShowStoreError();
        void ShowAlreadyPurchased();
        void ShowEmptyNameErrorMessage();
        /// <summary>
        /// Takes the market URL as a string for the critical update message.
        /// </summary>
        void ShowCriticalUpdateAvailableMessage(string marketUrl);
        void ShowEnterRoomFailedErrorMessage();
        void ShowFriendSuggestionBonusMessage(long amount);
        /// <summary>
        /// Each iOS deferred-purchase message takes an item name as a string.
        /// </summary>
        void ShowIOSPurchaseDefferedMessage(string name);
        void ShowIOSDeferredPurchaseSucceeded(string name);
        void ShowIOSDeferredPurchaseFailed(string name);
        void ShowDeferredPurchaseProcessed(string name);
        void ShowInternalServerErrorMessage();
        void ShowRestoreSessionErrorMessage();
    }
}
