/*
 * Adds click handling to an options row: a box collider's click goes through ItemOnClick and
 * OnClicked to the Clicked event. The collider is resized to the label and icon whenever Name
 * changes, and switched off while the row is disabled.
 */
using System;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.MainMenu.Options.OptionsItem
{
    public abstract class ClickableOptionsItem : BaseOptionsItem
    {
        [Specify("")]
        private BoxCollider _collider;

        protected ClickableOptionsItem(TestableGameObject obj)
            : base(obj)
        {
            UIEventListener.Get(_collider.gameObject).onClick += go => ItemOnClick();
        }

        public event Action Clicked;

        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
                // The hit area is label width plus icon width by icon height; a 100-wide label
                // with a 32x32 icon gives size (132, 32) and center (66, -16), so the box extends
                // right and down from the item's origin.
                _collider.size = new UnityEngine.Vector2(Label.printedSize.x + Icon.width, Icon.height);
                _collider.center = new UnityEngine.Vector3(_collider.size.x * 0.5f, _collider.size.y * -0.5f);
            }
        }

		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set {
				_collider.enabled = value;
				base.Enabled = value;
			}
		}

        private void ItemOnClick()
        {
            OnClicked();
        }

        protected virtual void OnClicked()
        {
            var handler = Clicked;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
