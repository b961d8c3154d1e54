/*
 * A HUD control whose action button takes a photo or starts and stops video, while a switch button
 * toggles between photo and video modes. Clicks become MediaShareAction events through
 * ActionPerformed. In video mode the action button alternates between Rec and Stop sprites and
 * starts or stops a color tween that blinks it. Sprite names carry a platform prefix. The action
 * button sits over the switch button until EnableRecordingVideo moves it back and enables
 * switching, and Show returns the view to photo mode, ending any recording.
 */
using System;
using Planet.Enums.View;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.HUD.Controls;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.HUD.MediaShare
{
    class MediaShareView : BaseHUDView, ITestableComponent, IMediaShareView
    {
        #region Injectable

        [Specify("ActionButton")]
        private UIButtonAdv _actionButton;
        [Specify("ActionSwitchButton")]
        private UIButtonAdv _actionSwitchButton;
        [Specify("ActionButton")]
        private TweenColor _tweenColor;

        #endregion

        private readonly Color _actionButtonDefaultColor;
        private readonly Vector3 _actionButtonInitialPosition;
        /// <summary>
        /// Platform-prefixed photo sprite name.
        /// </summary>
        private readonly string _photo;

        /// <summary>
        /// Rec and Stop sprites in VideoMode enum order, indexed by _currentVideoModeIndex.
        /// </summary>
        private readonly string[] _videoModes;
        /// <summary>
        /// Switch-button sprites in ActionMode enum order, indexed by _currentModeIndex.
        /// </summary>
        private readonly string[] _modes = new[] {"PhotoMode", "VideoMode"};
        private int _currentModeIndex;
        private int _currentVideoModeIndex;

        public MediaShareView([Resource("Prefabs/View/Game/HUD/MediaShare", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj, IControlsView controlsView) : base(obj)
        {
            float buttonWidthRatio;
            string path;
            // iOS and OSX use the iOS/ sprites and a square button; every other platform uses
            // Android/ sprites with width 0.46875 of height, e.g. height 128 gives width 60.
            switch (DeviceInfo.Platform)
            {
                case DeviceInfo.PlatformType.iOS:
                case DeviceInfo.PlatformType.OSX:
                    path = "iOS/";
                    buttonWidthRatio = 1f;
                    break;

                default:
                    path = "Android/";
                    buttonWidthRatio = 0.46875f;
                    break;
            }

            _photo = path + "Photo";
            _videoModes = new[] {path + "Rec", path + "Stop"};
            
            // Saved so EnableRecordingVideo can move the button back from the switch button's
            // spot.
            _actionButtonInitialPosition = _actionButton.transform.localPosition;
            _actionButton.transform.localPosition = _actionSwitchButton.transform.localPosition;
            _actionButton.Background.width = (int) (_actionButton.Background.height*buttonWidthRatio);
            _actionButton.Clicked += ActionButtonOnClicked;

            _actionSwitchButton.Clicked += ActionSwitchButtonOnClicked;

            Widget.SetAnchor(controlsView.Widget.cachedTransform);
            SetActionButton();
            // Read after SetActionButton; StopBlinkingButton restores it once the tween has
            // changed the color.
            _actionButtonDefaultColor = _actionButton.defaultColor;
        }

        public event Action<MediaShareAction> ActionPerformed;

        private ActionMode CurrentMode
        {
            // The index stays within 0..1 because SetNextActionMode wraps it, so the cast always
            // yields a defined member.
            get { return (ActionMode) _currentModeIndex; }
        }

        private VideoMode CurrentVideoMode
        {
            get { return (VideoMode) _currentVideoModeIndex; }
        }

        public void EnableRecordingVideo()
        {
            _actionButton.transform.localPosition = _actionButtonInitialPosition;
            _actionSwitchButton.Enabled = true;
        }

        public void ResetVideoRecording()
        {
            // Returns to Rec without raising an event or stopping the blink.
            _currentVideoModeIndex = 0;
            _actionButton.normalSprite = _videoModes[_currentVideoModeIndex];
        }

        public void StopRecording()
        {
            // Only in video mode: if the button shows Stop, it flips back to Rec and announces
            // StopRecording. Blinking stops either way.
            if (CurrentMode == ActionMode.Video)
            {
                if (CurrentVideoMode == VideoMode.Stop)
                {
                    SetNextVideoMode();
                    OnActionPerformed(MediaShareAction.StopRecording);
                }
                StopBlinkingButton();
            }
        }

        public void StartBlinkingButton()
        {
            _tweenColor.enabled = true;
        }

        public void StopBlinkingButton()
        {
            _tweenColor.enabled = false;
            _actionButton.defaultColor = _actionButtonDefaultColor;
        }

        public override void Show()
        {
            base.Show();
            // With two modes, advancing from Video wraps to Photo, and SetNextActionMode first
            // stops any recording.
            if (CurrentMode == ActionMode.Video)
                SetNextActionMode();
        }

        private void ActionButtonOnClicked()
        {
            MediaShareAction actionMode;
            switch (CurrentMode)
            {
                case ActionMode.Photo:
                    actionMode = MediaShareAction.TakeScreenshot;
                    break;

                case ActionMode.Video:
                    switch (CurrentVideoMode)
                    {
                        case VideoMode.Rec:
                            actionMode = MediaShareAction.StartRecording;
                            StartBlinkingButton();
                            break;

                        case VideoMode.Stop:
                            actionMode = MediaShareAction.StopRecording;
                            StopBlinkingButton();
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The event is raised before advancing, so a Rec click emits StartRecording and then
            // shows the Stop sprite.
            OnActionPerformed(actionMode);

            if (CurrentMode == ActionMode.Video)
                SetNextVideoMode();
        }

        private void ActionSwitchButtonOnClicked()
        {
            SetNextActionMode();
        }

        protected virtual void OnActionPerformed(MediaShareAction actionMode)
        {
            Action<MediaShareAction> handler = ActionPerformed;
            if (handler != null) handler(actionMode);
        }

        protected override void WidgetOnChange()
        {
            // On iOS and OSX the button shrinks to a square of the widget width when the widget is
            // narrower, e.g. widget 80 and button 100 give 80 by 80.
            if (DeviceInfo.Platform == DeviceInfo.PlatformType.OSX || DeviceInfo.Platform == DeviceInfo.PlatformType.iOS)
            {
                if (Widget.width < _actionButton.Background.width)
                {
                    _actionButton.Background.height = _actionButton.Background.width = Widget.width;
                }
            }
            base.WidgetOnChange();
        }

        private enum ActionMode
        {
            Photo,
            Video
        }

        private void SetActionButton()
        {
            string currentSprite;
            switch (CurrentMode)
            {
                case ActionMode.Photo:
                    currentSprite = _photo;
                    break;

                case ActionMode.Video:
                    // Video mode always starts from the Rec sprite; both normalSprite and the
                    // background sprite are set.
                    currentSprite = _videoModes[0];
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
            _actionButton.normalSprite = _actionButton.Background.spriteName = currentSprite;
        }

        private void SetNextActionMode()
        {
            StopRecording();
            // StopRecording runs first so leaving video mode ends an active recording; the index
            // wraps from 1 to 0.
            if (++_currentModeIndex >= _modes.Length) _currentModeIndex = 0;
            _actionSwitchButton.normalSprite = _modes[_currentModeIndex];
            SetActionButton();
        }

        private void SetNextVideoMode()
        {
            // Cycles Rec to Stop and back to Rec; only normalSprite changes here, not the
            // background sprite name.
            if (++_currentVideoModeIndex >= _videoModes.Length) _currentVideoModeIndex = 0;
            _actionButton.normalSprite = _videoModes[_currentVideoModeIndex];
            
        }

        private enum VideoMode
        {
            Rec,
            Stop
        }
    }
}
