using System;
using Planet.Enums;
using Planet.View;
using Planet.View.Shared.SpinnerView;

namespace Planet.Controller.Shared.Spinner
{
    /// <summary>
    /// The waiting spinner. It lies over whatever is open and stays off the view stack, so it
    /// neither closes the window below nor comes back on Back. Its cancel button appears after the
    /// given seconds (never for a negative value); cancelling closes it and raises Interrupted with
    /// the kind of wait.
    /// </summary>
    public class SpinnerController : InteractableBaseViewController, ISpinnerController
    {
        private readonly ISpinnerView _view;
        private WaitingType _waitingType;

        public SpinnerController(ISpinnerView view, IViewStack viewStack)
            : base(view, viewStack)
        {
            _view = view;
        }

        public event Action<WaitingType> Interrupted;

        public override IView View
        {
            get { return _view; }
        }

        public void Show(WaitingType waitingType = WaitingType.None, long waitingSeconds = 3)
        {
            _waitingType = waitingType;
            _view.SetText(GetTitle(waitingType), waitingSeconds);
            ShowView(true);
        }

        protected override void OnEscapePressed()
        {
            Close();
            var handler = Interrupted;
            if (handler != null) handler(_waitingType);
        }

        private static string GetTitle(WaitingType waitingType)
        {
            switch (waitingType)
            {
                case WaitingType.Connecting:
                    return LangResources.Common.Connecting;
                case WaitingType.Teleporting:
                    return LangResources.Common.Teleportation;
                case WaitingType.Respawning:
                    return LangResources.Common.Respawning;
                default:
                    return string.Empty;
            }
        }
    }
}
