/*
 * Progress view that takes an integer progress value, sets up tips and accepts a write-only fade
 * flag.
 */
using Uniject;

namespace Planet.View.ProgressBar
{
    public interface IProgressBarView : ITestableComponent, IInteractableView
    {
        void SetProgress(int value);
        void InitTips();
        bool IsFaded { set; }
    }
}
