/*
 * Options row showing a text value beside its name: strings are shown as they are, booleans as the
 * localized Yes or No, and any other type throws ArgumentException.
 */
using System;
using Planet.Enums;
using Uniject;
using Uniject.Impl;

namespace Planet.View.MainMenu.Options.OptionsItem
{
    class ValueOptionsItem : ClickableOptionsItem
    {
        [Specify("Value")]
        private UILabel _value;

        public ValueOptionsItem(TestableGameObject obj) : base(obj)
        {
        }

		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;

				var color = value ? EnabledColor : DisabledColor;
				// Tints the value label to match the icon and name.
				_value.color = color;
			}
		}

        public override void SetValue(object value)
        {
            // When enabled is false the call returns before any type check, so the label keeps its
            // old text.
            if(!enabled)
            {
                return;
            }

            if (value is String)
            {
                _value.text = value.ToString();
            }
            else if(value is bool)
            {
                var castedValue = Convert.ToBoolean(value);
                _value.text = castedValue ? LangResources.Common.Yes : LangResources.Common.No;
            }
            else
            {
                throw new ArgumentException("Invalid type of parameter");
            }
        }
    }
}
