/*
 * Holds interactable view controllers, last pushed on top; Pop and Peek return null on an empty
 * stack instead of throwing, and Clear closes every held controller.
 */
using System.Collections.Generic;
using Planet.Controller;

namespace Planet.View
{
	public class ViewStack : IViewStack
	{
		protected readonly Stack<IInteractableBaseViewController> Stack = new Stack<IInteractableBaseViewController>();

		public ViewStack()
		{
		}

		/// <summary>
		/// Virtual, so subclasses can add behaviour when a controller is pushed; Pop only removes
		/// the controller and does not close it.
		/// </summary>
		public virtual void Push(IInteractableBaseViewController viewController)
		{
			Stack.Push(viewController);
		}

		#region IViewStack implementation

		public IInteractableBaseViewController Pop()
		{
			return Stack.Count == 0 ? null : Stack.Pop();
		}

		public IInteractableBaseViewController Peek()
		{
			return Stack.Count == 0 ? null : Stack.Peek();
		}

		public bool Any()
		{
			return Stack.Count > 0;
		}

		public bool Contains(IInteractableBaseViewController modalBaseViewController)
		{
			return Stack.Contains(modalBaseViewController);
		}

		public int Count()
		{
			return Stack.Count;
		}

		public void Clear()
		{
			// Closes each controller from the most recently pushed down to the oldest, then
			// empties the stack.
			foreach (IInteractableBaseViewController vc in Stack)
				vc.Close();

			Stack.Clear();
		}

		#endregion
	}
}
