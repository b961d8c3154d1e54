/*
 * Fronts the top button bar. The view's button clicks are raised again as ButtonClick, carrying
 * the button type. Callers reach the view's dead areas, offset, chat-button toggle state and the
 * two background sprites through this controller instead of through the view.
 */
using Planet.Enums.View;
using Planet.View;
using Planet.View.Game.HUD.TopButtons;
using UnityEngine;

namespace Planet.Controller.Game.HUD.TopButtons
{
    public class TopButtonsController : BaseViewController, ITopButtonsController
    {
        private readonly ITopButtonsView _view;

        public TopButtonsController(
            ITopButtonsView view, 
            IViewStack viewStack)
            : base(viewStack)
        {
            _view = view;
            // Subscribed once, for the controller's lifetime; ViewOnButtonClick passes the button
            // type on unchanged.
            _view.ButtonClick += ViewOnButtonClick;
        }

        public event System.Action<TopButtonsButtonType> ButtonClick;

        public override IView View
        {
            get 
            {
                return _view;
            }
        }

        /// <summary>
        /// Screen rectangles are taken from the view on every read; the controller stores none
        /// itself.
        /// </summary>
        public Rect[] DeadAreas
        {
            get 
            {
                return _view.DeadAreas;
            }
        }

        public void SetToggleChatButtonsState(bool state)
        {
            _view.SetToggleChatButtonsState(state);
        }

        public void SetOffset(int offset)
        {
            _view.SetOffset(offset);
        }

        public UISprite ChatButtonsBackground
        {
            get
            {
                return _view.ChatButtonsBackground;
            }
        }

        public UISprite MenuButtonsBackground
        {
            get
            {
                return _view.MenuButtonsBackground;
            }
        }

        private void ViewOnButtonClick(TopButtonsButtonType buttonType)
        {
            OnButtonClick(buttonType);
        }

        /// <summary>
        /// A single event covers every button; listeners tell the buttons apart by the
        /// TopButtonsButtonType argument.
        /// </summary>
        protected virtual void OnButtonClick(TopButtonsButtonType buttonType)
        {
            var handler = ButtonClick;
            if (handler != null)
            {
                handler(buttonType);
            }
        }
    }
}
