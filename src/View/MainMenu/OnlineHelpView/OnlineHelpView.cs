/*
 * Builds one button for each HelpType by finding the child named after the type plus "Button"
 * under the view's root. Each button is stored at the type's numeric value and raises
 * ButtonClicked with its type. The back button goes to the base class's escape handling.
 * UpdateLocalization fills the title and the button captions by the same index.
 */
namespace Planet.View.MainMenu.OnlineHelpView
{
    using System;

    using Planet.Enums;
    using Planet.Enums.View;
    using Planet.Tools.NGUIExtensions;

    using Uniject;
    using Uniject.Impl;

    /// <summary>
    /// The help screen: one button for each HelpType (named after it, with "Button") and a back
    /// button, which acts as Escape.
    /// </summary>
    public class OnlineHelpView : InteractableViewBase, IOnlineHelpView
    {
        [Specify("Title/Label")]
        private UILabel _titleLabel;

        [Specify("BackButton")]
        private UIButtonAdv _backButton;

        /// <summary>
        /// Indexed by (int)HelpType, so the enum's values must run 0 to n - 1 without gaps.
        /// </summary>
        private readonly UIButtonAdv[] _buttons;

        public OnlineHelpView([Resource("Prefabs/View/MainMenu/OnlineHelp", ScenePath = "UI Root/MainMenu")] TestableGameObject obj)
            : base(obj)
        {
            var helpTypes = (HelpType[])Enum.GetValues(typeof(HelpType));
            _buttons = new UIButtonAdv[helpTypes.Length];
            // The root transform is reached through the Unity object behind the testable wrapper.
            var root = ((UnityGameObject)obj).obj.transform;
            foreach (HelpType helpType in helpTypes)
            {
                // Each lambda captures its own copy, so every button reports its own type.
                HelpType type = helpType;
                // Every HelpType needs a matching child, for example "WikiButton"; Transform.Find
                // gives null for a missing one, and the constructor then fails.
                _buttons[(int)type] = root.Find(type + "Button").GetComponent<UIButtonAdv>();
                _buttons[(int)type].Clicked += () => OnButtonClicked(type);
            }
            // The back button takes the same path as pressing Escape.
            _backButton.Clicked += OnEscapePressed;
        }

        public event Action<HelpType> ButtonClicked;

        /// <summary>
        /// Everyplay keeps its prefab caption.
        /// </summary>
        protected override void UpdateLocalization()
        {
            _titleLabel.text = LangResources.Common.Help;
            _buttons[(int)HelpType.Wiki].Text = LangResources.OnlineHelp.Wiki;
            _buttons[(int)HelpType.Forum].Text = LangResources.OnlineHelp.Forum;
            _buttons[(int)HelpType.Videos].Text = LangResources.OnlineHelp.Videos;
            _buttons[(int)HelpType.WebSite].Text = LangResources.OnlineHelp.WebSite;
            _buttons[(int)HelpType.Updates].Text = LangResources.OnlineHelp.Updates;
            _buttons[(int)HelpType.Facebook].Text = LangResources.OnlineHelp.Facebook;
            _buttons[(int)HelpType.Twitter].Text = LangResources.OnlineHelp.Twitter;
            _buttons[(int)HelpType.Support].Text = LangResources.OnlineHelp.Support;
            // The report button takes its caption from the message texts rather than from the help
            // texts.
            _buttons[(int)HelpType.ReportProblem].Text = LangResources.Messages.ReportTheProblem;
        }

        private void OnButtonClicked(HelpType helpType)
        {
            // Clicks are dropped while no one is listening.
            if (ButtonClicked != null)
                ButtonClicked(helpType);
        }
    }
}
