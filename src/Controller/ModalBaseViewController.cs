/*
 * Runs a modal window on its own stack above the regular view stack: showing it pushes it there,
 * and Back pops it. Each change notifies the view on top of the regular stack.
 */
using System;
using Planet.View;

namespace Planet.Controller
{
	public abstract class ModalBaseViewController : InteractableBaseViewController
	{
		protected readonly IModalViewStack ModalViewStack;

		protected ModalBaseViewController(IInteractableView view, IViewStack viewStack, IModalViewStack modalViewStack)
			: base(view, viewStack)
		{
			ModalViewStack = modalViewStack;
		}

		protected override void Back()
		{
			if (ViewStack.Any())
			{
				ViewStack.Peek().OnModalWindowClosed();
			}
			// Only the modal on top pops itself; the modal below is re-shown as a back navigation
			// before this one closes.
			if (ModalViewStack.Peek() == this)
			{
				IInteractableBaseViewController controller = ModalViewStack.Pop();
				if (ModalViewStack.Any())
				{
					((InteractableBaseViewController) ModalViewStack.Peek()).ShowView(true);
				}
				controller.Close();
			}
		}

		public override void ShowView(bool back)
		{
			if (ViewStack.Any())
			{
				ViewStack.Peek().OnModalWindowShown();
			}
			// The previous top modal is hidden and this one pushed, unless it is already on top.
			if (!ModalViewStack.Any() || ModalViewStack.Peek() != this)
			{
				if (ModalViewStack.Any())
				{
					ModalViewStack.Peek().Hide();
				}
				ModalViewStack.Push(this);
			}
			View.Show(ViewStack.Count());
		}
	}
}
