/*
 * Base class for windows that sit on the shared view stack and respond to escape. A normal show
 * closes whichever controller is on top and pushes this one; a show with back set skips the stack,
 * as when a window is returned to. Back pops and closes this controller only when it is on top,
 * then shows the new top through the back path. Escape handling is attached in the constructor,
 * detached while a modal window is shown and attached again after it closes.
 */
using System;
using Planet.View;

namespace Planet.Controller
{
    public abstract class InteractableBaseViewController : BaseViewController, IInteractableBaseViewController
    {
        private readonly IInteractableView _view;

        /// <summary>
        /// Mirrors whether OnEscapePressed is attached to the view, so ProcessEscape never
        /// subscribes twice and never removes a handler that is not attached.
        /// </summary>
        private bool _processingEscape;

        protected InteractableBaseViewController(IInteractableView view, IViewStack viewStack)
            : base(viewStack)
        {
            _view = view;
            ProcessEscape(true);
        }

        public event Action Closed;

        public override void Close()
        {
            // Closing a view that is not shown does nothing, so Closed is not raised for an
            // already hidden window.
            if (!View.IsShown)return;
            base.Close();
            OnClosed();
        }

        public sealed override void ShowView()
        {
            ShowView(false);
        }

        public void OnModalWindowClosed()
        {
            ProcessEscape(true);
        }

        public void OnModalWindowShown()
        {
            ProcessEscape(false);
        }

        public virtual void ShowView(bool back)
        {
            // A window already on top is not pushed again; a back show skips the stack, so the
            // window being returned to is neither closed nor pushed a second time.
            if (!back && !IsOnTop)
            {
                if (ViewStack.Any())
                {
                    IInteractableBaseViewController current = ViewStack.Peek();
                    current.Close();
                }
                ViewStack.Push(this);
            }

            // Makes sure escape is attached whenever the window is shown, even if a modal window
            // detached it earlier.
            if (!_processingEscape)
            {
                ProcessEscape(true);
            }
            
            base.ShowView();
        }

        public void Hide()
        {
            View.Close();
        }

        protected virtual void OnEscapePressed()
        {
            Back();
        }

        protected virtual void Back()
        {
            // Only the controller on top may step back, so a call from a window lower on the stack
            // changes nothing.
            if (ViewStack.Peek() != this)
            {
                return;
            }
            ViewStack.Pop().Close();
            // The new top is shown with back set to true, so it is not closed and pushed again;
            // the cast requires every controller on the stack to derive from this class.
            if (ViewStack.Any())
            {
                ((InteractableBaseViewController) ViewStack.Peek()).ShowView(true);
            }
        }

        protected override void BackModal()
        {
            base.BackModal();
            // Stepping back from a modal also raises Closed, after the base handling.
            OnClosed();
        }

        protected virtual void OnClosed()
        {
            var handler = Closed;
            if (handler != null)
            {
                handler();
            }
        }

        private void ProcessEscape(bool process)
        {
            if (_processingEscape == process)
            {
                return;
            }
            _processingEscape = process;

            if (process)
            {
                _view.EscapePressed += OnEscapePressed;
            }
            else
            {
                _view.EscapePressed -= OnEscapePressed;
            }
        }
    }
}
