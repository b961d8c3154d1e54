/*
 * Two-button modal dialog. The positive button raises Closed with Positive. The inherited negative
 * button, a click on the blocking collider and the escape path all lead to OnEscapePressed, which
 * raises Closed with Negative.
 */
using System;
using Planet.Enums.View;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.Windows.MessageWindow;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.Windows.DialogWindow
{
    public class DialogWindowView : MessageWindowView, IDialogWindowView
    {
        public event Action<WindowButtonType> Closed;
        [Specify("PositiveButton")]
        private UIButtonAdv _positiveButton;

        public DialogWindowView(
            [Resource("Prefabs/View/Shared/Windows/DialogWindow", ScenePath = "UI Root/ModalWindowsPanel")]TestableGameObject obj,
            IUIRootInheritor inheritor)
            : base(obj, inheritor)
        {
            UIEventListener.Get(BlockingCollider.gameObject).onClick += go => OnEscapePressed();
            _positiveButton.Clicked += PositiveButtonOnClick;
        }

        /// <summary>
        /// Null labels fall back to Ok and Cancel. The negative label is resolved here, so the Ok
        /// fallbacks further down the base classes never apply to dialogs.
        /// </summary>
        public void SetParameters(string windowName, string messageText, string positiveButton = null ,
            string negativeButton = null)
        {
            _positiveButton.Label.text = positiveButton ?? Enums.LangResources.Windows.Ok;
            base.SetParameters(windowName, messageText, negativeButton ?? Enums.LangResources.Windows.Cancel);
        }

        protected virtual void OnClosed(WindowButtonType result)
        {
            var handler = Closed;
            if (handler != null) handler(result);
        }

        /// <summary>
        /// Runs the base escape handling first, then reports Negative.
        /// </summary>
        protected override void OnEscapePressed()
        {
            base.OnEscapePressed();
            NegativeButtonOnClick();
        }

        private void NegativeButtonOnClick()
        {
            OnClosed(WindowButtonType.Negative);
        }

        private void PositiveButtonOnClick()
        {
            OnClosed(WindowButtonType.Positive);
        }
    }
}
