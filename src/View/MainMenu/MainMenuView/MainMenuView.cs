/*
 * Turns the main menu's clicks into events for whoever listens. Each of the ten menu buttons
 * raises ButtonClicked with its own MainMenuButtonType. The language button instead raises
 * LocalizationChanged with the code of the language that follows the current one, and the listener
 * must apply it. UpdateLocalization rewrites the button captions and then calls UpdateInfo, so the
 * greeting and version labels are rebuilt from the new language's format strings. UpdateInfo reads
 * the player name and the session type and language from the options, so it shows whatever they
 * hold when it is called.
 */
namespace Planet.View.MainMenu.MainMenuView
{
    using System;

    using Planet.Enums;
    using Planet.Enums.View;
    using Planet.Model.Options;
    using Planet.Tools;
    using Planet.Tools.NGUIExtensions;

    using Uniject;
    using Uniject.Impl;

    /// <summary>
    /// The main menu: one button for each MainMenuButtonType, the greeting with the player's name,
    /// a note when playing as a guest, the build number, and a language button that steps to the
    /// next language of the language data file.
    /// </summary>
    public class MainMenuView : InteractableViewBase, IMainMenuView
    {
        /// <summary>
        /// Read only by UpdateInfo, for the player name in the greeting.
        /// </summary>
        private readonly IAccount _account;
        /// <summary>
        /// Supplies the last session type and the current language code, read both when the labels
        /// are filled and when the next language is chosen.
        /// </summary>
        private readonly IOptions _options;

        /// <summary>
        /// The ten menu buttons each report their own MainMenuButtonType through OnButtonClicked.
        /// </summary>
        [Specify("PlayButton")]
        private UIButtonAdv _playButton;

        [Specify("OptionsButton")]
        private UIButtonAdv _optionsButton;

        [Specify("SkinButton")]
        private UIButtonAdv _skinButton;

        [Specify("StoreButton")]
        private UIButtonAdv _storeButton;

        [Specify("HelpButton")]
        private UIButtonAdv _helpButton;

        [Specify("InviteButton")]
        private UIButtonAdv _inviteButton;

        [Specify("RateUsButton")]
        private UIButtonAdv _rateUsButton;

        [Specify("MoreButton")]
        private UIButtonAdv _moreButton;

        [Specify("VideosButton")]
        private UIButtonAdv _videosButton;

        [Specify("LogOutButton")]
        private UIButtonAdv _logOutButton;

        [Specify("LanguageButton")]
        private UIButtonAdv _languageButton;

        [Specify("Greetings")]
        private UILabel _greetingsLabel;

        [Specify("PlayingAsGuest")]
        private UILabel _guestLabel;

        [Specify("Version")]
        private UILabel _versionLabel;

        public MainMenuView([Resource("Prefabs/View/MainMenu/MainMenu", ScenePath = "UI Root/MainMenu")] TestableGameObject obj, IAccount account, IOptions options)
            : base(obj)
        {
            _account = account;
            _options = options;
            _playButton.Clicked += () => OnButtonClicked(MainMenuButtonType.Play);
            _optionsButton.Clicked += () => OnButtonClicked(MainMenuButtonType.Options);
            _skinButton.Clicked += () => OnButtonClicked(MainMenuButtonType.Skin);
            _storeButton.Clicked += () => OnButtonClicked(MainMenuButtonType.Store);
            _helpButton.Clicked += () => OnButtonClicked(MainMenuButtonType.Help);
            _inviteButton.Clicked += () => OnButtonClicked(MainMenuButtonType.Invite);
            _rateUsButton.Clicked += () => OnButtonClicked(MainMenuButtonType.RateUs);
            _moreButton.Clicked += () => OnButtonClicked(MainMenuButtonType.More);
            _videosButton.Clicked += () => OnButtonClicked(MainMenuButtonType.Videos);
            _logOutButton.Clicked += () => OnButtonClicked(MainMenuButtonType.LogOut);
            // The language button does not go through ButtonClicked; it picks the next language
            // itself.
            _languageButton.Clicked += LanguageButtonOnClicked;
            // With StoreEnabled false the store button is hidden, while its click handler and
            // caption stay in place.
            _storeButton.gameObject.SetActive(PlatformDependentConstants.StoreEnabled);
        }

        public event Action<MainMenuButtonType> ButtonClicked;
        public event Action<string> LocalizationChanged;

        /// <summary>
        /// Writes the account's name, the guest note and the build number into the labels.
        /// </summary>
        public void UpdateInfo()
        {
            _greetingsLabel.text = string.Format(LangResources.MainMenu.HelloUsername, _account.PlayerName);
            _guestLabel.text = LangResources.MainMenu.PlayingAsGuest;
            // The guest note is always given its text but is shown only when the last session was
            // a guest session.
            _guestLabel.gameObject.SetActive(_options.LastSessionType == SessionType.Guest);
            _versionLabel.text = string.Format(LangResources.MainMenu.Version, Constants.BuildNumber);
            // The button shows the language code itself, not a translated name.
            _languageButton.Text = _options.CurrentLanguage;
        }

        protected override void UpdateLocalization()
        {
            _playButton.Text = LangResources.Common.Play;
            _optionsButton.Text = LangResources.Common.Options;
            _skinButton.Text = LangResources.Common.Skin;
            _storeButton.Text = LangResources.Store.Name;
            _helpButton.Text = LangResources.Common.Help;
            _inviteButton.Text = LangResources.Common.InviteFriends;
            _rateUsButton.Text = LangResources.MainMenu.Rate;
            _moreButton.Text = LangResources.MainMenu.More;
            _videosButton.Text = LangResources.OnlineHelp.Videos;
            // Rebuilding the labels here lets the greeting and version formats follow a language
            // change.
            UpdateInfo();
        }

        private void LanguageButtonOnClicked()
        {
            string[] languages = LanguageWrapper.Languages;
            // With no languages there is nothing to step to, and the modulo below would divide by
            // zero.
            if (languages.Length == 0)
                return;
            // The match ignores case; a current language not in the list gives -1, so the step
            // lands on the first language.
            int current = Array.FindIndex(languages, l => string.Equals(l, _options.CurrentLanguage, StringComparison.OrdinalIgnoreCase));
            // Example: with languages en, de and fr, a current "DE" is index 1 and raises "fr";
            // from "fr", (2 + 1) % 3 = 0 wraps to "en". Nothing is raised when no one listens.
            if (LocalizationChanged != null)
                LocalizationChanged(languages[(current + 1) % languages.Length]);
        }

        private void OnButtonClicked(MainMenuButtonType buttonType)
        {
            if (ButtonClicked != null)
                ButtonClicked(buttonType);
        }
    }
}
