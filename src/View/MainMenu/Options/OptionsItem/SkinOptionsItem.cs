/*
 * Options row whose value is a player icon; clicks on the icon are forwarded to OnClicked, so they
 * raise Clicked just like clicks on the row's own collider.
 */
using Planet.Tools;
using Planet.View.Shared.PlayerIcon;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.MainMenu.Options.OptionsItem
{
    class SkinOptionsItem : ClickableOptionsItem
    {
        [Specify("Value", CreateIfMissing = true)] private PlayerIcon _value;

        public SkinOptionsItem(TestableGameObject obj) : base(obj)
        {
            _value.Clicked += ValueOnClicked;
        }

        public override bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                base.Enabled = value;
                // Besides the base tint, the icon is tinted white or grey and its own collider
                // toggled, so a disabled row ignores clicks on either.
                _value.SetColor(value ? Color.white : Color.gray);
                _value.ColliderEnabled = value;
            }
        }

        private void ValueOnClicked()
        {
            OnClicked();
        }

        public void EnableAnimation()
        {
            _value.SetAnimationState(true);
        }

        public override void SetValue(object value)
        {
            // The value must be a Couple of a string and a Couple of texture and vector; any other
            // type makes this cast throw.
            var castedValue = (Couple<string, Couple<Texture2D, Vector2>>)value;
            var texture = castedValue.Second;
            _value.Initialize(castedValue.First, texture.First, texture.Second);
        }
    }
}
