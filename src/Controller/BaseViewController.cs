/*
 * Base for view controllers that expose an abstract View and share one view stack; showing and
 * closing go to that view, and IsOnTop is true only when this controller is the stack's top entry.
 */
using System;
using Planet.Enums;
using Planet.View;

namespace Planet.Controller
{
    public abstract class BaseViewController : IBaseViewController
    {
        protected readonly IViewStack ViewStack;

        protected BaseViewController(IViewStack viewStack)
        {
            ViewStack = viewStack;
        }

        public abstract IView View { get; }

        public bool IsOnTop
        {
            get
            {
                if (ViewStack.Count() == 0)
                {
                    return false;
                }
                return (ViewStack.Peek() == this);
            }
        }

        public virtual void Close()
        {
            View.Close();
        }

        public virtual void ShowView()
        {
            View.Show();
        }

        protected virtual void BackModal()
        {
            // Pops whatever controller is on top of the shared stack and closes it.
            ViewStack.Pop().Close();
        }
    }
}
