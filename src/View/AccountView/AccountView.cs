/*
 * A view with two buttons that reports which button was pressed through ButtonClicked, as an
 * AccountButtonType. The button captions are set from the localized messages when
 * UpdateLocalization is called.
 */
namespace Planet.View.AccountView
{
    using System;

    using static Planet.Enums.LangResources;

    using Planet.Enums.View;
    using Planet.Tools.NGUIExtensions;

    using Uniject;
    using Uniject.Impl;

    public class AccountView : InteractableViewBase, IAccountView
    {
        [Specify("FacebookButton")]
        private UIButtonAdv _facebookButton;

        [Specify("GuestButton")]
        private UIButtonAdv _guestButton;

        /// <summary>
        /// The constructor body subscribes to both buttons, so the Specify fields must already be
        /// filled in by the time it runs.
        /// </summary>
        public AccountView([Resource("Prefabs/View/MainMenu/Account", ScenePath = "UI Root/MainMenu")] TestableGameObject obj) : base(obj)
        {
            _guestButton.Clicked += () => OnButtonClicked(AccountButtonType.Guest);
            _facebookButton.Clicked += () => OnButtonClicked(AccountButtonType.Facebook);
        }

        public event Action<AccountButtonType> ButtonClicked;

        protected override void UpdateLocalization()
        {
            _guestButton.Text = Messages.PlayAsGuest;
            _facebookButton.Text = Messages.LoginAsFacebook;
        }

        /// <summary>
        /// A click with no subscribers does nothing.
        /// </summary>
        private void OnButtonClicked(AccountButtonType buttonType)
        {
            if (ButtonClicked != null)
                ButtonClicked(buttonType);
        }
    }
}
