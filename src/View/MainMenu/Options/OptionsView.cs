/*
 * Builds the options screen, which has four tabbed groups: profile, graphics and sound, controls,
 * and texture pack. It also keeps the controls in those groups in line with the current IOptions
 * values. The view never writes options itself. A click on a toggle-like item raises
 * ClickableOptionsItemClicked, and a slider change raises SliderOptionsItemChanged with the item
 * type and value. Most click handlers then call Initialize, which reads every value back from
 * IOptions and pushes it into the items. Show refreshes the items and then selects the profile
 * tab. The rest of the UI switches tabs through _optionsGroups.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Options;
using Planet.Service.Skin;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using Planet.View.MainMenu.Options.OptionsItem;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.MainMenu.Options {
    internal class OptionsView : InteractableViewBase, IOptionsView {
        private readonly IOptions _options;
        private readonly ISkinService _skinService;

        /// <summary>
        /// Maps each group type to its content object (First) and its tab button (Second).
        /// OptionsGroupButtonOnClicked walks this map to show one group and hide the others.
        /// </summary>
        private readonly Dictionary<OptionsGroupType, Couple<GameObject, UIButtonAdv>> _optionsGroups;

        [Specify("Title/Label")]
        private UILabel _titleLabel;

        [Specify("BackButton")]
        private UIButtonAdv _backButton;

        [Specify("Background")]
        private UISprite _background;

        [Specify("ProfileGroup")]
        private GameObject _profileGroup;

        [Specify("ProfileGroup/Title/Label")]
        private UILabel _profileGroupLabel;

        [Specify("GroupButtons/Table/ProfileGroupButton")]
        private UIButtonAdv _profileGroupButton;

        [Specify("ProfileGroup/Skin", CreateIfMissing = true)]
        private SkinOptionsItem _skin;

        [Specify("ProfileGroup/Username", CreateIfMissing = true)]
        private ValueOptionsItem _username;

        [Specify("GraphicsAndSoundGroup")]
        private GameObject _graphicsAndSoundGroup;

        [Specify("GraphicsAndSoundGroup/Title/Label")]
        private UILabel _graphicsAndSoundGroupLabel;

        [Specify("GroupButtons/Table/GraphicsAndSoundGroupButton")]
        private UIButtonAdv _graphicsAndSoundGroupButton;

        [Specify("GraphicsAndSoundGroup/EnableSound", CreateIfMissing = true)]
        private ValueOptionsItem _enableSound;

        [Specify("GraphicsAndSoundGroup/ViewDistance", CreateIfMissing = true)]
        private SliderOptionsItem _viewDistance;

        [Specify("GraphicsAndSoundGroup/EnableClouds", CreateIfMissing = true)]
        private ValueOptionsItem _enableClouds;

        [Specify("GraphicsAndSoundGroup/DisableNight", CreateIfMissing = true)]
        private ValueOptionsItem _disableNight;

        [Specify("GraphicsAndSoundGroup/DarkAreaBrightness", CreateIfMissing = true)]
        private SliderOptionsItem _darkAreaBrightness;

        [Specify("GraphicsAndSoundGroup/LockScreenOrientation", CreateIfMissing = true)]
        private ValueOptionsItem _lockScreenOrientation;

        [Specify("ControlsGroup")]
        private GameObject _controlsGroup;

        [Specify("ControlsGroup/Title/Label")]
        private UILabel _controlsGroupLabel;

        [Specify("GroupButtons/Table/ControlsGroupButton")]
        private UIButtonAdv _controlsGroupButton;

        [Specify("ControlsGroup/InvertYAxis", CreateIfMissing = true)]
        private ValueOptionsItem _invertYAxis;

        [Specify("ControlsGroup/Help-LeftHanded", CreateIfMissing = true)]
        private ValueOptionsItem _helpOrLeftHanded;

        [Specify("ControlsGroup/SplitControls", CreateIfMissing = true)]
        private ValueOptionsItem _splitControls;

        [Specify("ControlsGroup/AutoJump", CreateIfMissing = true)]
        private ValueOptionsItem _autoJump;

        [Specify("ControlsGroup/HideMovePad", CreateIfMissing = true)]
        private ValueOptionsItem _hideMovePad;

        [Specify( "TexturePackGroup" )]
        private GameObject _texturePackGroup;

        [Specify( "TexturePackGroup/Title/Label" )]
        private UILabel _texturePackGroupLabel;

        [Specify( "GroupButtons/Table/TexturePackGroupButton" )]
        private UIButtonAdv _texturePackGroupButton;

        [Specify( "TexturePackGroup/Default", CreateIfMissing = true )]
        private TextureOptionsItem _defaultTexture;

        [Specify( "TexturePackGroup/Pack1", CreateIfMissing = true )]
        private TextureOptionsItem _pack1Texture;

        public OptionsView([Resource("Prefabs/View/MainMenu/Options", ScenePath = "UI Root/Shared")] TestableGameObject obj,
                           IOptions options,
                           ISkinService skinService, IUIRootInheritor rootInheritor)
            : base(obj) {
            // Anchors the background sprite to the UI root's transform rather than to this prefab.
            _background.SetAnchor(rootInheritor.Transform);

            _options = options;
            _skinService = skinService;

            // Exactly one entry per group type, so the tab switcher hides every group other than
            // the chosen one.
            _optionsGroups = new Dictionary<OptionsGroupType, Couple<GameObject, UIButtonAdv>> {
                { OptionsGroupType.Profile, new Couple<GameObject, UIButtonAdv>(_profileGroup, _profileGroupButton) },
                { OptionsGroupType.GraphicsAndSound, new Couple<GameObject, UIButtonAdv>(_graphicsAndSoundGroup, _graphicsAndSoundGroupButton) },
                { OptionsGroupType.Controls, new Couple<GameObject, UIButtonAdv>(_controlsGroup, _controlsGroupButton) },
                { OptionsGroupType.TexturePack, new Couple<GameObject, UIButtonAdv>( _texturePackGroup, _texturePackGroupButton ) }
            };

            // The brightness slider is set up with fixed arguments, while the view-distance
            // slider's arguments depend on the options below.
            _darkAreaBrightness.Initialize(5, 1);
            // The first argument is the number of whole radii from 2 up to MaxChunkletRadius. For
            // example, a maximum of 6 gives 6 - 2 + 1 = 5.
            _viewDistance.Initialize(_options.MaxChunkletRadius - 2 + 1, 2);

            _backButton.Clicked += BackButtonOnClick;
            _username.Clicked += UsernameOnClick;
            _skin.Clicked += SkinOnClick;
            _invertYAxis.Clicked += InvertYAxisOnClick;
            _enableSound.Clicked += EnableSoundOnClick;

            // Each tab button passes its own group type into the shared switcher through a lambda.
            _profileGroupButton.Clicked += () => OptionsGroupButtonOnClicked(OptionsGroupType.Profile);
            _graphicsAndSoundGroupButton.Clicked += () => OptionsGroupButtonOnClicked(OptionsGroupType.GraphicsAndSound);
            _controlsGroupButton.Clicked += () => OptionsGroupButtonOnClicked(OptionsGroupType.Controls);
            _texturePackGroupButton.Clicked += () => OptionsGroupButtonOnClicked( OptionsGroupType.TexturePack );
            _autoJump.Clicked += AutoJumpOnClicked;
            _disableNight.Clicked += DisableNightOnClicked;
            _enableClouds.Clicked += EnableCloudsOnClicked;
            _darkAreaBrightness.Changed += DarkAreaBrightnessOnChanged;
            _defaultTexture.Clicked += DefaultTextureOnClicked;
            _pack1Texture.Clicked += Pack1TextureOnClicked;

            // With a maximum radius of 2 or less there is no range left to choose from, so the
            // slider object is destroyed. Initialize checks Obj.destroyed before touching it,
            // which also keeps its divisor (MaxChunkletRadius - 2) from reaching zero.
            if (_options.MaxChunkletRadius <= 2)
                _viewDistance.Obj.Destroy();
            else
                _viewDistance.Changed += ViewDistanceOnChanged;

            // The same caption is set again in UpdateLocalization.
            _texturePackGroupLabel.text = LangResources.Options.TexturePack;

            _lockScreenOrientation.Clicked += LockScreenOrientationOnClicked;
            _helpOrLeftHanded.Clicked += LeftHandedOnClicked;
            _splitControls.Clicked += SplitControlsOnClick;
            _hideMovePad.Clicked += HideMovePadOnClicked;
        }

        /// <summary>
        /// The event is raised first and Initialize runs afterwards. That way the items show the
        /// options as they stand once the subscribers have returned, not the value from before the
        /// click.
        /// </summary>
        private void Pack1TextureOnClicked() {
            OnClickableOptionsItemClicked( ClickableOptionsItemType.Pack1Texture );
            Initialize();
        }

        private void DefaultTextureOnClicked() {
            OnClickableOptionsItemClicked( ClickableOptionsItemType.DefaultTexture );
            Initialize();
        }

        private void DisableNightOnClicked() {
            OnClickableOptionsItemClicked(ClickableOptionsItemType.DisableNight);
            Initialize();
        }

        /// <summary>
        /// Carries the type of the clickable item that was pressed; subscribers decide what changes
        /// in the options.
        /// </summary>
        public event Action<ClickableOptionsItemType> ClickableOptionsItemClicked;

        /// <summary>
        /// Carries the slider type and the value the slider reported, passed on unchanged.
        /// </summary>
        public event Action<SliderOptionsItemType, float> SliderOptionsItemChanged;

        /// <seealso cref="_titleLabel" />
        /// <seealso cref="_backButton" />
        /// <seealso cref="_profileGroupLabel" />
        /// <seealso cref="_skin" />
        /// <seealso cref="_username" />
        /// <seealso cref="_graphicsAndSoundGroupLabel" />
        /// <seealso cref="_viewDistance" />
        /// <seealso cref="_graphicsAndSoundGroupLabel" />
        /// <seealso cref="_viewDistance" />
        /// <seealso cref="_enableSound" />
        /// <seealso cref="_enableClouds" />
        /// <seealso cref="_disableNight" />
        /// <seealso cref="_darkAreaBrightness" />
        /// <seealso cref="_lockScreenOrientation" />
        /// <seealso cref="_controlsGroupLabel" />
        /// <seealso cref="_invertYAxis" />
        /// <seealso cref="_helpOrLeftHanded" />
        /// <seealso cref="_splitControls" />
        /// <seealso cref="_hideMovePad" />
        /// <seealso cref="_autoJump" />
        /// <seealso cref="_texturePackGroupLabel" />
        /// <seealso cref="_defaultTexture" />
        /// <seealso cref="_pack1Texture" />
        protected override void UpdateLocalization() {
            // Sets the group titles, the back button text and every item's Name from
            // LangResources. Items whose object was destroyed, such as the view-distance slider,
            // still have their Name set here.
            _titleLabel.text = LangResources.Common.Options;

            _backButton.Label.text = LangResources.Windows.Back;

            _profileGroupLabel.text = LangResources.Options.Profile;

            _controlsGroupLabel.text = LangResources.Options.Controls;

            _graphicsAndSoundGroupLabel.text = LangResources.Options.Graphics;

            _texturePackGroupLabel.text = LangResources.Options.TexturePack;

            _lockScreenOrientation.Name = LangResources.Options.LockScreenOrientation;
            _helpOrLeftHanded.Name = LangResources.Options.LeftHanded;
            _splitControls.Name = LangResources.Options.SplitControls;
            _hideMovePad.Name = LangResources.Options.HideMovePad;

            _username.Name = LangResources.Options.Username;
            _skin.Name = LangResources.Common.Skin;
            _invertYAxis.Name = LangResources.Options.InvertYAxis;
            _enableSound.Name = LangResources.Options.EnableSound;

            _viewDistance.Name = LangResources.Options.ChunkLoadRadius;
            _autoJump.Name = LangResources.Options.AutoJump;
            _enableClouds.Name = LangResources.Options.EnableClouds;
            _disableNight.Name = LangResources.Options.DisableNight;
            _darkAreaBrightness.Name = LangResources.Options.DarkAreaBrightness;
            _defaultTexture.Name = LangResources.Options.ClassicTexture;
            _pack1Texture.Name = LangResources.Options.MedievalTexture;
        }

        public override void Show() {
            // Initialize runs after base.Show, so the items are filled with current values each
            // time the screen opens. The profile tab is then forced on, whichever tab was open
            // last.
            base.Show();
            Initialize();

            OptionsGroupButtonOnClicked(OptionsGroupType.Profile);
        }

        /// <summary>
        /// Reads every option into its item. It is called from Show and after each toggle click, so
        /// it must stay free of side effects beyond setting values.
        /// </summary>
        public void Initialize() {
            _username.SetValue(_options.Nickname);

            // The skin item takes a pair: the skin's file name key, and the pack texture with the
            // skin's offset inside it. Both are looked up through the skin service from the stored
            // skin id.
            var skinTextureOffset = _skinService.GetSkinPackAndOffsetBySkinId(_options.Skin);
            var fileName = _skinService.GetSkinById(_options.Skin).Key;
            _skin.SetValue(new Couple<string, Couple<Texture2D, Vector2>>(fileName, skinTextureOffset));

            _invertYAxis.SetValue(_options.InvertYAxis);

            _enableSound.SetValue(_options.IsSoundEnabled);

            _helpOrLeftHanded.SetValue(_options.IsLeftHandedMode);

            _splitControls.SetValue(_options.IsSplitControlMode);

            _lockScreenOrientation.SetValue(_options.LockScreenOrientation);

            _hideMovePad.SetValue(_options.HideMovePad);

            _autoJump.SetValue(_options.AutoJump);

            _enableClouds.SetValue(_options.EnableClouds);
            _disableNight.SetValue(_options.DisableNight);

            // Maps the stored brightness linearly onto the slider. For example, 0.845 gives 0 and
            // roughly 0.88 gives 1.
            _darkAreaBrightness.SetValue((_options.DarkAreaBrightness - 0.845f) / 0.034999967f);

            if (!_viewDistance.Obj.destroyed)
                _viewDistance.SetValue((_options.ChunkletLookRadius - 2f) / (_options.MaxChunkletRadius - 2f));

            // The two texture items are always given opposite values, chosen by whether the
            // current pack equals TexturePack.Default.
            if (_options.TexturePack.Equals( TexturePack.Default))
            {
                _defaultTexture.SetValue(false);
                _pack1Texture.SetValue(true);
            }
            else
            {
                _defaultTexture.SetValue(true);
                _pack1Texture.SetValue(false);
            }
        }

        public void EnableBackground() {
            // A fully opaque white tint makes the background visible.
            _background.color = Color.white;
        }

        public void DisableBackground() {
            // Same white tint with alpha 0, which hides the background without deactivating it.
            _background.color = new Color(1, 1, 1, 0);
        }

        /// <summary>
        /// In game, the background is shown and the username item is disabled. In the main menu,
        /// the background is hidden and the username can be edited.
        /// </summary>
        public void InitializeOptionsItem(bool inGame) {
            if (inGame)
                EnableBackground();
            else
                DisableBackground();

            _username.Enabled = !inGame;
        }

        /// <summary>
        /// The handler is copied to a local before the null check, so an unsubscribe that happens
        /// between the check and the call cannot make the call hit null.
        /// </summary>
        protected virtual void OnClickableOptionsItemClicked(ClickableOptionsItemType clickableOptionsItemType) {
            var handler = ClickableOptionsItemClicked;
            if (handler != null) {
                handler(clickableOptionsItemType);
            }
        }

        protected virtual void OnSliderOptionsItemChanged(SliderOptionsItemType item, float value) {
            var handler = SliderOptionsItemChanged;
            if (handler != null) {
                handler(item, value);
            }
        }

        /// <summary>
        /// Activates only the group whose key matches and marks only its tab button as selected.
        /// Every other group is deactivated and its button deselected.
        /// </summary>
        private void OptionsGroupButtonOnClicked(OptionsGroupType groupType) {
            foreach (var group in _optionsGroups) {
                var isActive = group.Key == groupType;

                group.Value.First.SetActive(isActive);
                group.Value.Second.SetSelectedState(isActive);
            }

            // Only the profile tab restarts the skin item's animation when it is selected.
            if (groupType == OptionsGroupType.Profile)
                _skin.EnableAnimation();
        }

        private void BackButtonOnClick() {
            // The back button behaves like the escape key.
            OnEscapePressed();
        }

        private void UsernameOnClick() {
            // Username and skin clicks only raise the event and do not call Initialize, unlike the
            // toggle items below.
            OnClickableOptionsItemClicked(ClickableOptionsItemType.UserName);
        }

        private void SkinOnClick() {
            OnClickableOptionsItemClicked(ClickableOptionsItemType.Skin);
        }

        private void InvertYAxisOnClick() {
            OnClickableOptionsItemClicked(ClickableOptionsItemType.InvertYAxis);
            Initialize();
        }

        private void EnableSoundOnClick() {
            OnClickableOptionsItemClicked(ClickableOptionsItemType.EnableSound);
            Initialize();
        }

        private void EnableCloudsOnClicked() {
            OnClickableOptionsItemClicked(ClickableOptionsItemType.EnableClouds);
            Initialize();
        }

        private void AutoJumpOnClicked() {
            OnClickableOptionsItemClicked(ClickableOptionsItemType.EnableAutoJump);
            Initialize();
        }

        private void LockScreenOrientationOnClicked() {
            OnClickableOptionsItemClicked(ClickableOptionsItemType.LockScreenOrientation);
            Initialize();
        }

        private void HideMovePadOnClicked() {
            OnClickableOptionsItemClicked(ClickableOptionsItemType.HideModePad);
            Initialize();
        }

        private void LeftHandedOnClicked() {
            OnClickableOptionsItemClicked(ClickableOptionsItemType.LeftHanded);
            Initialize();
        }

        private void SplitControlsOnClick() {
            OnClickableOptionsItemClicked(ClickableOptionsItemType.SplitControls);
            Initialize();
        }

        private void ViewDistanceOnChanged(float value) {
            // Slider handlers forward the value and do not re-run Initialize, so the slider keeps
            // the position the user dragged it to.
            OnSliderOptionsItemChanged(SliderOptionsItemType.ViewDistance, value);
        }

        private void DarkAreaBrightnessOnChanged(float value) {
            OnSliderOptionsItemChanged(SliderOptionsItemType.DarkAreaBrightness, value);
        }
    }
}
