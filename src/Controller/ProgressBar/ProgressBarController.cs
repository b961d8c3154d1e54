using Planet.View;
using Planet.View.ProgressBar;

namespace Planet.Controller.ProgressBar
{
    /// <summary>
    /// The map loading screen with a percentage and tips. Cancelling it (Escape or its button,
    /// while allowed) closes it, and Closed then means the join was cancelled.
    /// </summary>
    public class ProgressBarController : InteractableBaseViewController, IProgressBarController
    {
        private readonly IProgressBarView _view;
        private bool _processingEscapePressed = true;
        private int _progressBarValue;

        public ProgressBarController(IProgressBarView view, IViewStack viewStack)
            : base(view, viewStack)
        {
            _view = view;
        }

        public override IView View
        {
            get { return _view; }
        }

        public bool IsFaded
        {
            set { _view.IsFaded = value; }
        }

        /// <summary>
        /// A percentage, kept within 0..100.
        /// </summary>
        public int ProgressBarValue
        {
            get { return _progressBarValue; }
            set
            {
                _progressBarValue = value < 0 ? 0 : (value > 100 ? 100 : value);
                _view.SetProgress(_progressBarValue);
            }
        }

        public void Show()
        {
            ProgressBarValue = 0;
            _view.InitTips();
            ShowView();
        }

        public void SetProgress(int value)
        {
            ProgressBarValue = value;
        }

        public void ChangeProgress(int diff)
        {
            ProgressBarValue += diff;
        }

        /// <summary>
        /// False while the connection is down, so the join can't be cancelled halfway.
        /// </summary>
        public void SetProcessingEscapePressed(bool state)
        {
            _processingEscapePressed = state;
        }

        protected override void OnEscapePressed()
        {
            if (_processingEscapePressed)
            {
                base.OnEscapePressed();
            }
        }
    }
}
