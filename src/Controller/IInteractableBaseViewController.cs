/*
 * View controller that can be hidden, shown with a back flag, and closed with an event, and that
 * is told when a modal window opens or closes; ViewStack holds this type.
 */
using System;
using Planet.View;

namespace Planet.Controller
{
	public interface IInteractableBaseViewController : IBaseViewController
	{
		#region ViewController

		event Action Closed;

		#endregion

		void Hide();
		void OnModalWindowClosed();
		void OnModalWindowShown();
		void ShowView(bool back);
	}
}
