/*
 * Stack of interactable view controllers with Push, Pop and Peek, plus Any, Count, Contains and
 * Clear as methods. Behaviour of Pop or Peek on an empty stack is not declared, so test Any first.
 */
namespace Planet.View
{
    using Controller;

    public interface IViewStack
    {
        bool Any();

        void Clear();

        bool Contains(IInteractableBaseViewController modalBaseViewController);

        int Count();

        IInteractableBaseViewController Peek();

        IInteractableBaseViewController Pop();

        void Push(IInteractableBaseViewController viewController);
    }
}
