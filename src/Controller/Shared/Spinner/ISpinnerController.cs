/*
 * Spinner controller. Show defaults to WaitingType.None with waitingSeconds 3, and Interrupted
 * reports a WaitingType.
 */
using System;
using Planet.Enums;

namespace Planet.Controller.Shared.Spinner {
    public interface ISpinnerController : IBaseViewController, IInteractableBaseViewController{
        event Action<WaitingType> Interrupted;
        void Show(WaitingType waitingType = WaitingType.None, long waitingSeconds = 3);
    }
}
