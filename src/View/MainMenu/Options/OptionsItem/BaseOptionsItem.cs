/*
 * Shared base for a row in the options menu: it holds an icon sprite and a text label, tints both
 * grey or white when Enabled changes, and exposes the label text as Name. Each subclass decides in
 * SetValue how a boxed value is shown.
 */
using Uniject;
using Uniject.Impl;

namespace Planet.View.MainMenu.Options.OptionsItem
{
    public abstract class BaseOptionsItem : TestableComponent
    {
		private bool _enabled;
		protected readonly UnityEngine.Color DisabledColor = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
		protected readonly UnityEngine.Color EnabledColor = new UnityEngine.Color(1f, 1f, 1f, 1f);

		[Specify("")]
		private UISprite _icon;
		[Specify("Label")]
        private UILabel _label;

        protected BaseOptionsItem(TestableGameObject obj)
            : base(obj)
        {

        }

		public virtual bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				_enabled = value;

				// Only the setter applies the tint, so a new item keeps its prefab colours until
				// Enabled is first assigned.
				var color = value ? EnabledColor : DisabledColor;
				Icon.color = color;
				Label.color = color;
			}
		}

		public UISprite Icon
		{
			get
			{
				return _icon;
			}
		}

        protected UILabel Label
        {
            get
            {
                return _label;
            }
        }

        public virtual string Name
        {
            get
            {
                return Label.text;
            }
            set
            {
                Label.text = value;
            }
        }

        public abstract void SetValue(object value);
    }
}
