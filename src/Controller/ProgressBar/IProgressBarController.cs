/*
 * Progress bar controller: SetProgress sets an absolute value and ChangeProgress applies a
 * relative diff. IsFaded can be set but never read.
 */
namespace Planet.Controller.ProgressBar {
    public interface IProgressBarController : IBaseViewController, IInteractableBaseViewController {
        void Show();
        void SetProgress(int value);
        void ChangeProgress(int diff);
        void SetProcessingEscapePressed(bool state);
        bool IsFaded { set; }

        int ProgressBarValue {
            get;
            set;
        }

    }
}
