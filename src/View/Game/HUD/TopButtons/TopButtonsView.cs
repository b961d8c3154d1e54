/*
 * Lays out the HUD's top buttons (chat, chat toggle, store and menu) and forwards each click as a
 * ButtonClick with the matching TopButtonsButtonType. It also reports the screen rectangles these
 * buttons cover through DeadAreas. The chat and menu backgrounds are anchored to the UI root, and
 * their anchor offsets are captured once at construction. SetOffset uses those saved offsets to
 * shift both buttons vertically from their starting point.
 */
using System;
using Planet.Enums.View;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.HUD.TopButtons
{
    public class TopButtonsView : ViewBase, ITopButtonsView
    {
        [Specify("ChatButton")]
        private UIButtonAdv _chatButton;

        [Specify("MenuButton")]
        private UIButtonAdv _menuButton;

        [Specify("StoreButton")]
        private UIButtonAdv _storeButton;

        [Specify("ToggleChatButton")]
        private UIButtonAdv _toggleChatButton;

        [Specify("ToggleChatButton/ArrowSprite")]
        private UISprite _toggleChatButtonArrow;

        /// <summary>
        /// Anchor offsets recorded after the constructor anchors the chat background. SetOffset
        /// always starts from these, so offsets do not accumulate.
        /// </summary>
        private readonly AnchorAbsolute _originalChatButtonAnchors;

        private readonly AnchorAbsolute _originalMenuButtonAnchors;

        public TopButtonsView(
            [Resource("Prefabs/View/Game/HUD/TopButtons", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj,
            IUIRootInheritor uiRootInheritor) : base(obj)
        {
            _chatButton.Background.SetAnchor(uiRootInheritor.Transform);
            _menuButton.Background.SetAnchor(uiRootInheritor.Transform);
            _chatButton.Clicked += () => OnButtonClick(TopButtonsButtonType.Chat);
            _menuButton.Clicked += () => OnButtonClick(TopButtonsButtonType.Menu);
            _toggleChatButton.Clicked += () => OnButtonClick(TopButtonsButtonType.ToggleChat);
            _storeButton.Clicked += () => OnButtonClick(TopButtonsButtonType.Store);

            // When the store is off, only the icon changes to the Gear sprite; the button still
            // raises a Store click.
            if (!PlatformDependentConstants.StoreEnabled)
            {
                _storeButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "Gear";
            }

            // Each button's scale divided by the NGUI screen ratio gives the size used for the
            // dead-area rectangles below.
            Vector2 chatButtonScale = _chatButton.Scale / Tools.Tools.NGUIScreenRatio;
            Vector2 menuButtonScale = _menuButton.Scale / Tools.Tools.NGUIScreenRatio;
            Vector2 toggleButtonScale = _toggleChatButton.Scale / Tools.Tools.NGUIScreenRatio;
            Vector2 storeButtonScale = _storeButton.Scale / Tools.Tools.NGUIScreenRatio;

            // Four rectangles in screen coordinates with the origin at the bottom-left: chat in
            // the top-left corner, the chat toggle just right of it, menu in the top-right corner
            // and store just left of menu. They are built once, from Screen.width and
            // Screen.height at construction time.
            DeadAreas = new Rect[]
            {
                new Rect(0f, Screen.height - chatButtonScale.y, chatButtonScale.x, chatButtonScale.y),
                new Rect(chatButtonScale.x, Screen.height - toggleButtonScale.y, toggleButtonScale.x, toggleButtonScale.y),
                new Rect(
                    Screen.width - menuButtonScale.x,
                    Screen.height - menuButtonScale.y,
                    menuButtonScale.x,
                    menuButtonScale.y),
                new Rect(
                    Screen.width - menuButtonScale.x - storeButtonScale.x,
                    Screen.height - storeButtonScale.y,
                    storeButtonScale.x,
                    storeButtonScale.y)
            };

            _originalChatButtonAnchors = _chatButton.Background.GetAnchorsAbsolute();
            _originalMenuButtonAnchors = _menuButton.Background.GetAnchorsAbsolute();
        }

        public event Action<TopButtonsButtonType> ButtonClick;

        public Vector2 BottomLeftPosition
        {
            get
            {
                // The chat button's local x, and its local y lowered by the chat background's
                // height.
                return new Vector2(
                    _chatButton.transform.localPosition.x,
                    _chatButton.transform.localPosition.y - _chatButton.Background.height);
            }
        }

        public UISprite ChatButtonsBackground
        {
            get { return _chatButton.Background; }
        }

        public UISprite MenuButtonsBackground
        {
            get { return _menuButton.Background; }
        }

        public Rect[] DeadAreas
        {
            get;
            private set;
        }

        public void SetToggleChatButtonsState(bool state)
        {
            // True turns the arrow 180 degrees about the X axis, flipping it vertically; false
            // restores the identity rotation.
            _toggleChatButtonArrow.transform.localRotation = state ? Quaternion.Euler(180, 0, 0) : Quaternion.Euler(Vector3.zero);
        }

        public void SetOffset(int pixels)
        {
            // Moves the bottom and top edges down by pixels and keeps left and right. For example,
            // a stored bottom of -80 and top of -10 with pixels 20 become -100 and -30, and
            // SetOffset(0) restores the original placement.
            _chatButton.Background.SetUnifiedAnchor(_originalChatButtonAnchors.Target,
                _originalChatButtonAnchors.Left, _originalChatButtonAnchors.Right,
                _originalChatButtonAnchors.Bottom - pixels, _originalChatButtonAnchors.Top - pixels);

            _menuButton.Background.SetUnifiedAnchor(_originalMenuButtonAnchors.Target,
                _originalMenuButtonAnchors.Left, _originalMenuButtonAnchors.Right,
                _originalMenuButtonAnchors.Bottom - pixels, _originalMenuButtonAnchors.Top - pixels);
        }

        protected virtual void OnButtonClick(TopButtonsButtonType buttonType)
        {
            Action<TopButtonsButtonType> handler = ButtonClick;
            if (handler != null) handler(buttonType);
        }
    }
}
