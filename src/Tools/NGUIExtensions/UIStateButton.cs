/*
 * Icon button with a second sprite that shows while Active is true; setting Active enables one of
 * the two icons and disables the other.
 */
#region Using Directives

using UnityEngine;

#endregion

namespace Planet.Tools.NGUIExtensions
{
    public class UIStateButton : UIIconButton
    {
        #region Fields

        public UISprite IconActive;

        private bool _active;

        #endregion

        #region Public Properties

        public bool Active
        {
            get { return _active; }
            set
            {
                _active = value;
                Icon.enabled = !value;
                IconActive.enabled = value;
            }
        }

        #endregion

        #region Methods

        protected override void StartInternal()
        {
            base.StartInternal();
            // Hides the active icon at start unless Active was set to true earlier; the normal
            // icon is left as it is.
            if (!_active)
            {
                IconActive.enabled = false;
            }
        }

        #endregion
    }
}
