/*
 * Waiting spinner whose text is set from a title and a wait in seconds.
 */
using Uniject;

namespace Planet.View.Shared.SpinnerView
{
    public interface ISpinnerView : ITestableComponent, IInteractableView
    {
        void SetText(string title, long waitSeconds);
    }
}
