/*
 * Modal message with a title, text, an optional negative button label and a line count limit.
 */
using Uniject;

namespace Planet.View.Shared.Windows.MessageWindow
{
	public interface IMessageWindowView : ITestableComponent, IInteractableView, IModalWindowViewBase
    {
		void SetParameters(string windowName, string messageText, string negativeButton = null, int maxLinesCount = 0);
    }
}
