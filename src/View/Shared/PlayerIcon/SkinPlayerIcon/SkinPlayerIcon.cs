/*
 * A player icon for choosing a skin. It shows the skin's name, a selection frame and camera-drag
 * support, and reports clicks with itself as the argument. It reroutes the base click path into
 * its own Clicked event, and Initialize names the object after the skin's numeric value padded to
 * three digits, for example 7 becomes "007".
 */
using System;
using Planet.Enums;
using Planet.Tools.Extensions;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.PlayerIcon.SkinPlayerIcon {
    class SkinPlayerIcon : PlayerIcon, ISkinPlayerIcon {
        [Specify("Frame")]
        private UISprite _frame;
        [Specify("NameLabel")]
        private UILabel _nameLabel;
        [Specify]
        private UIDragCamera _uiDragCamera;

        public SkinPlayerIcon([Resource("Prefabs/View/Shared/SkinPlayerIcon")] TestableGameObject obj) : base(obj) {}

        /// <summary>
        /// This hides the base Clicked. The OnClicked override raises only this event, so
        /// subscribers of the base Action event are never called for this type.
        /// </summary>
        public event Action<SkinPlayerIcon> Clicked;

        public bool Selected {
            get { return _frame.enabled; }
            set { _frame.enabled = value; }
        }

        public Skin Skin { get; private set; }

        public void Initialize(Skin skin, UIDraggableCamera camera, ITransform parent) {
            _uiDragCamera.draggableCamera = camera;
            _nameLabel.text = skin.ToString().SplitByCapitalLetter();
            Skin = skin;
            // Only positions and activates the icon. Texture and animation setup come from the
            // base Initialize(string, Texture2D, Vector2).
            Initialize(parent, ((int) skin).ToString("000"));
        }

        /// <summary>
        /// Clears this icon's own Clicked too, so a reused icon does not notify its previous owner.
        /// </summary>
        public override void OnPutToPool() {
            Clicked = null;
            base.OnPutToPool();
        }

        protected override void OnClicked() {
            Action<SkinPlayerIcon> handler = Clicked;
            if (handler != null) handler(this);
        }
    }
}
