/*
 * Adds an icon sprite to the advanced button and saves the icon's four anchor points and sprite
 * name when the object wakes. SetIconSprite can swap the sprite or re-anchor the icon to the
 * background, and Reset puts back the saved anchors and name.
 */
using UnityEngine;

namespace Planet.Tools.NGUIExtensions
{
    public class UIIconButton : UIButtonAdv
    {
        #region Fields

        public UISprite Icon;

        private UIRect.AnchorPoint _bottomAnchor;
        private UIRect.AnchorPoint _leftAnchor;
        private UIRect.AnchorPoint _rightAnchor;
        private UIRect.AnchorPoint _topAnchor;

        private string _spriteName;

        #endregion

        #region Methods

        protected override void AwakeInternal()
        {
            base.AwakeInternal();
            _bottomAnchor = Icon.bottomAnchor;
            _leftAnchor = Icon.leftAnchor;
            _rightAnchor = Icon.rightAnchor;
            _topAnchor = Icon.topAnchor;
            _spriteName = Icon.spriteName;
        }

        public void Reset()
        {
            Icon.bottomAnchor = _bottomAnchor;
            Icon.leftAnchor = _leftAnchor;
            Icon.rightAnchor = _rightAnchor;
            Icon.topAnchor = _topAnchor;
            // Writes the name into the icon and into UIButton's normalSprite, so the button's
            // normal state names the same sprite.
            Icon.spriteName = normalSprite = _spriteName;
        }

        public void SetIconSprite(string spriteName)
        {
            Icon.spriteName = normalSprite = spriteName;
        }

        public void SetIconSprite(string spriteName, UIRect.AnchorPoint left, UIRect.AnchorPoint right, UIRect.AnchorPoint bottom, UIRect.AnchorPoint top)
        {
            SetIconSprite(spriteName);
            // All four given anchor points are aimed at the background's transform before the icon
            // takes them.
            left.target = right.target = bottom.target = top.target = Background.transform;
            Icon.bottomAnchor = bottom;
            Icon.leftAnchor = left;
            Icon.rightAnchor = right;
            Icon.topAnchor = top;
        }

        #endregion
    }
}
