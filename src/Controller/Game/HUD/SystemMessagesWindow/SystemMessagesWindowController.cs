/*
 * Thin controller for the on-screen system messages window: Initialize sets the view's message and
 * line limits, display time and pivot, and Add feeds it coloured messages.
 */
using Planet.View;
using Planet.View.Game.HUD.OnScreenMessagesWindow.SystemMessagesWindowView;
using UnityEngine;

namespace Planet.Controller.Game.HUD.SystemMessagesWindow
{
    internal class SystemMessagesWindowController : BaseViewController, ISystemMessagesWindowController
    {
        private readonly ISystemMessagesWindowView _view;

        public SystemMessagesWindowController(
            IViewStack viewStack, 
            ISystemMessagesWindowView view) : base(viewStack)
        {
            _view = view;
        }

        public override IView View
        {
            get 
            { 
                return _view; 
            }
        }

        public void Add(string message, Color color)
        {
            // The view object itself serves as the lock, so concurrent Add calls enter the view
            // one at a time; Initialize takes no lock.
            lock (_view)
            {
                _view.Add(message, color);
            }
        }

        public void Initialize(int maxMessagesCount, int maxLinesCount, int showTimeInSecs, UIWidget.Pivot pivot)
        {
            _view.Initialize(maxMessagesCount, maxLinesCount, showTimeInSecs, pivot);
        }
    }
}
