/*
 * Options row for a texture pack: SetValue takes a boolean that shows the selection sprite and
 * clears the label when true, or hides it and shows the current-pack text when false.
 */
using Planet.Enums;
using Uniject;
using Uniject.Impl;

namespace Planet.View.MainMenu.Options.OptionsItem
{
	public class TextureOptionsItem : ClickableOptionsItem
	{
		[Specify("Value/Selection")]
		private UISprite _value;
		[Specify("Value")]
		private UILabel _label;

        public TextureOptionsItem(TestableGameObject obj)
            : base(obj)
        {

        }

		public override void SetValue(object value)
		{
			var castedValue = (bool) value;
			_value.gameObject.SetActive(castedValue);
			_label.text = castedValue ? string.Empty : LangResources.Options.CurrentTexturePack;
		}
	}
}
