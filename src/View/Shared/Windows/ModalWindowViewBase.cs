/*
 * Shared base for modal windows. It routes the negative button to OnEscapePressed so subclasses
 * decide what closing means, anchors the blocking widget to the UI root, and places the window at
 * z -200. SetParameters fills the title and the negative-button label, using Ok when none is
 * given.
 */
using Planet.Enums;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.Windows
{
    public abstract class ModalWindowViewBase : InteractableViewBase, IModalWindowViewBase
    {
        /// <summary>
        /// Protected so subclasses can hook clicks on it; DialogWindowView treats such a click as
        /// escape.
        /// </summary>
        [Specify("BlockingCollider")]
        protected UIWidget BlockingCollider;
        [Specify("NegativeButton")]
        private UIButtonAdv _negativeButton;
        [Specify("WindowLabel")]
        private UILabel _windowLabel;
        protected ModalWindowViewBase(TestableGameObject obj, IUIRootInheritor uiRoot)
            : base(obj)
        {
            _negativeButton.Clicked += NegativeButtonOnClicked;
            BlockingCollider.SetUnifiedAnchor(uiRoot.Transform);
            Position = new Vector3(0f, 0f, -200f);
        }
        protected UILabel WindowLabel { get { return _windowLabel; } }
        public Vector3 Position
        {
            get { return Obj.Transform.LocalPosition; }
            set { Obj.Transform.LocalPosition = value; }
        }
        private void NegativeButtonOnClicked()
        {
            OnEscapePressed();
        }
        protected void SetParameters(string windowName, string buttonText = null)
        {
            WindowLabel.text = windowName;
            _negativeButton.Label.text = buttonText ?? LangResources.Windows.Ok;
        }
    }
}
