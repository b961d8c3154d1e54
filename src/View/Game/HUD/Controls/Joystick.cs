/*
 * Turns touch input into a normalized joystick direction and publishes it. Finger events from
 * FingerGesturesWrapper claim one finger if it lands inside the StartLimit rectangle, within
 * _radius of _center and off the center button. Moves of that finger then feed UpdatePosition,
 * which scales the offset from the center by the radius and clamps each axis to [-1, 1]. The four
 * direction buttons set unit vectors directly, and while a button is held _buttonPressed makes
 * UpdatePosition ignore finger input. PositionChanged fires only when the value differs, the
 * center button drives the jump events, and Ready fires after a widget change records DeadArea.
 */
using System;
using Planet.Enums.View;
using Planet.Model.Options;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.HUD.Controls
{
    public class Joystick : TestableComponent, IJoystick
    {
        /// <summary>
        /// Alpha written into every sprite of _uiSprites by the constructor.
        /// </summary>
        private const float TransparencyLevel = 0.6f;

        #region Injectable

        [Specify("Background")]
        private UISprite _background;
        [Specify("Buttons/3.BackwardButton")]
        private UIButtonAdv _backwardButton;
        [Specify("Buttons")]
        private Transform _buttons;
        [Specify("Buttons/1.CenterButton")]
        private UIButtonAdv _centerButton;
        [Specify("CrossBackground")]
        private UISprite _crossBackground;
        [Specify("Buttons/2.ForwardButton")]
        private UIButtonAdv _forwardButton;
        [Specify("Buttons/4.LeftButton")]
        private UIButtonAdv _leftButton;
        [Specify("Buttons/5.RightButton")]
        private UIButtonAdv _rightButton;
        [Specify("")]
        private UIWidget _widget;
        [Specify("Buttons/1.CenterButton")]
        private BoxCollider _centerButtonBoxCollider;

        #endregion

        private Vector2 _center;
        private readonly Vector3 _initialBackgroundPos;
        /// <summary>
        /// Anchor offsets for the left-handed layout, passed to SetUnifiedAnchor; SetScale rewrites
        /// the first two entries.
        /// </summary>
        private readonly int[] _leftHanded = new[] {-275, -1, 1, 275};
        private readonly IOptions _options;
        private float _radius;
        /// <summary>
        /// Anchor offsets for the right-handed layout; SetScale leaves these unchanged.
        /// </summary>
        private readonly int[] _rightHanded = new[]{1, 275, 1, 275};
        private readonly System.Collections.Generic.List<UISprite> _uiSprites;
        /// <summary>
        /// True while a joystick button is held, which makes UpdatePosition return early so finger
        /// tracking cannot override the button's direction. A drag clears it.
        /// </summary>
        private bool _buttonPressed;
        private readonly IUIRootInheritor _uiRootInheritor;
        /// <summary>
        /// Index of the finger driving the stick, or -1 when none; IsWorking and WorkingFinger both
        /// read it.
        /// </summary>
        private int _finger = -1;
        private bool _visible = true;

        public Joystick([Resource("Prefabs/View/Game/HUD/Joystick", ScenePath = "UI Root/Game/Controls")] TestableGameObject obj, IOptions options, IUIRootInheritor uiRootInheritor) : base(obj)
        {
            _uiRootInheritor = uiRootInheritor;
            _options = options;

            FingerGesturesWrapper.FingerDown += FingerGesturesOnFingerDown;
            FingerGesturesWrapper.FingerUp += FingerGesturesOnFingerUp;
            FingerGesturesWrapper.FingerMove += FingerGesturesOnFingerMove;
            FingerGesturesWrapper.FingerStationary += FingerGesturesOnFingerStationary;
            _centerButton.Clicked += OnJumpButtonClicked;
            _centerButton.Pressed += OnJumpButtonPressed;
            // The center button has three Pressed handlers: the jump event, the shared
            // ButtonOnPress, plus the Clicked and Dragged handlers above and below.
            _centerButton.Pressed += state => ButtonOnPress(state, JoystickButton.Center);
            _centerButton.Dragged += ButtonOnDrag;

            _forwardButton.Pressed += state => ButtonOnPress(state, JoystickButton.Forward);
            _forwardButton.Dragged += ButtonOnDrag;
            _backwardButton.Pressed += state => ButtonOnPress(state, JoystickButton.Backward);
            _backwardButton.Dragged += ButtonOnDrag;
            _rightButton.Pressed += state => ButtonOnPress(state, JoystickButton.Right);
            _rightButton.Dragged += ButtonOnDrag;
            _leftButton.Pressed += state => ButtonOnPress(state, JoystickButton.Left);
            _leftButton.Dragged += ButtonOnDrag;

            // One list drives both the transparency pass below and the Visible toggle.
            _uiSprites = new System.Collections.Generic.List<UISprite>
                {
                    _background,
                    _crossBackground,
                    _centerButton.GetComponentInChildren<UISprite>(),
                    _forwardButton.GetComponentInChildren<UISprite>(),
                    _backwardButton.GetComponentInChildren<UISprite>(),
                    _rightButton.GetComponentInChildren<UISprite>(),
                    _leftButton.GetComponentInChildren<UISprite>()
                };
            foreach (UISprite sprite in _uiSprites)
            {
                Color col = sprite.color;
                col.a = TransparencyLevel;
                sprite.color = col;
            }

            // Captured once so that IsLeftHandedMode always mirrors from the original x rather
            // than from an already mirrored value.
            _initialBackgroundPos = _background.cachedTransform.localPosition;

            _widget.SetAnchor(uiRootInheritor.Transform);
            // WidgetOnChange unsubscribes itself, so this only handles the first change after
            // construction.
            _widget.onChange += WidgetOnChange;

            _centerButton.DisableClickSound();
            _forwardButton.DisableClickSound();
            _backwardButton.DisableClickSound();
            _rightButton.DisableClickSound();
            _leftButton.DisableClickSound();

            // Must run after injection because it reads _buttons and the root scale; finger
            // handlers need _center, _radius and StartLimit set.
            CalculateStartLimit();
        }


        public event Action JumpButtonClicked;
        public event Action<bool> JumpButtonPressed;
        public event Action<Vector2> PositionChanged;
        public event Action Ready;

        public bool IsLeftHandedMode
        {
            set
            {
                // Left-handed anchors to the bottom right and negates the original x, e.g. 120
                // becomes -120, while false restores 120.
                Obj.getComponent<UIAnchor>().side = value ? UIAnchor.Side.BottomRight : UIAnchor.Side.BottomLeft;
                var newPos = _initialBackgroundPos;
                if (value) newPos.x = -newPos.x;
                _background.cachedTransform.localPosition = newPos;
            }
        }

        public bool IsWorking
        {
            get { return _finger != -1; }
        }

        public Rect DeadArea { get; private set; }

        public Vector2 Position { get; private set; }

        public Vector2 Size
        {
            // Background scale multiplied by the root's x scale; the same factor is applied to
            // both axes.
            get { return _background.GetVector2Scale()*Obj.Transform.LocalScale.x; }
        }

        /// <summary>
        /// Finger-down is accepted only when both coordinates are below this bound, measured from
        /// the bottom-left of the screen.
        /// </summary>
        private Vector2 StartLimit { get; set; }

        public Transform Transform
        {
            get { return _background.transform; }
        }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                // Skipping unchanged values avoids touching every sprite's enabled flag.
                if (_visible == value) return;
                _visible = value;
                foreach (UISprite uiSprite in _uiSprites)
                    uiSprite.enabled = value;
            }
        }

        public int WorkingFinger
        {
            get { return _finger; }
        }

        public void SetLeftHandMode(bool isLeftHand)
        {
            if (isLeftHand)
                _widget.SetUnifiedAnchor(_uiRootInheritor.Transform, _leftHanded, NGUIExtensions.UnifiedAnchorRelative.BottomRight);
            else
                _widget.SetUnifiedAnchor(_uiRootInheritor.Transform, _rightHanded, NGUIExtensions.UnifiedAnchorRelative.BottomLeft);
            // Re-subscribing makes the next widget change recompute DeadArea and raise Ready again
            // for the new anchoring.
            _widget.onChange += WidgetOnChange;
        }

        public void SetScale(float scale)
        {
            // Divides the root scale, e.g. scale 2 halves it, then recomputes center and radius.
            // For the left-handed offsets, -275 becomes (int)(-137.5) = -137, and entry 1 becomes
            // -1 + 275 - 137 = 137.
            Obj.Transform.LocalScale /= scale;
            CalculateStartLimit();
            _leftHanded[0] = (int) (_leftHanded[0]/scale);
            _leftHanded[1] += Mathf.Abs(_leftHanded[3]) - Mathf.Abs(_leftHanded[0]);
        }

        private void ButtonOnDrag()
        {
            // Dropping the hold flag lets finger tracking resume; Position keeps whatever the
            // button last set.
            _buttonPressed = false;
        }

        private void ButtonOnPress(bool state, JoystickButton joystickButton)
        {
            // Set before the switch so press and release of any button gate UpdatePosition
            // consistently.
            _buttonPressed = state;

            switch (joystickButton)
            {
                case JoystickButton.Center:
                    if (state) UpdatePosition(_center);
                    break;

                case JoystickButton.Forward:
                    // Direction buttons go through ChangePosition directly, bypassing the
                    // _buttonPressed gate; release sends zero.
                    ChangePosition(state ? Vector2.up : Vector2.zero);
                    break;

                case JoystickButton.Backward:
                    ChangePosition(state ? -Vector2.up : Vector2.zero);
                    break;

                case JoystickButton.Left:
                    ChangePosition(state ? -Vector2.right : Vector2.zero);
                    break;

                case JoystickButton.Right:
                    ChangePosition(state ? Vector2.right : Vector2.zero);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("joystickButton");
            }
        }

        private void FingerGesturesOnFingerDown(int fingerIndex, Vector2 fingerPos)
        {
            // Only one finger steers at a time; others are ignored until it lifts.
            if (_finger != -1)
                return;

            fingerPos = ShiftPosition(fingerPos);

            // The finger must fall in the StartLimit rectangle, within the radius of the center,
            // and miss the center button's collider (ray length 10), so a tap on the jump button
            // does not grab the stick.
            if (fingerPos.x < StartLimit.x && fingerPos.y < StartLimit.y)
            {
                float distance = Vector2.Distance(fingerPos, _center);

                var ray = UICamera.mainCamera.ScreenPointToRay(fingerPos);
                RaycastHit hit;
                bool intersectBtn = _centerButtonBoxCollider.Raycast(ray, out hit, 10f);

                if (!intersectBtn && distance < _radius)
                {
                    // Position is updated before the finger is claimed, so the first touch already
                    // produces a direction.
                    UpdatePosition(fingerPos);
                    _finger = fingerIndex;
                }
            }
        }

        private void FingerGesturesOnFingerMove(int fingerIndex, Vector2 fingerPos)
        {
            if (fingerIndex != _finger)
                return;

            fingerPos = ShiftPosition(fingerPos);

            UpdatePosition(fingerPos);
        }

        private void FingerGesturesOnFingerStationary(int fingerIndex, Vector2 fingerPos, float elapsedTime)
        {
            if (fingerIndex != _finger)
                return;

            fingerPos = ShiftPosition(fingerPos);

            // Stationary reports usually repeat the last point; ChangePosition filters the
            // duplicate so no extra event fires.
            UpdatePosition(fingerPos);
        }

        private void FingerGesturesOnFingerUp(int fingerIndex, Vector2 fingerPos)
        {
            if (fingerIndex != _finger)
                return;

            // Lifting returns the stick to the center, giving (0, 0), then frees the slot for the
            // next finger.
            UpdatePosition(_center);
            _finger = -1;
        }

        private Vector2 ShiftPosition(Vector2 fingerPos)
        {
            // In left-handed mode the joystick sits at the right edge, so the screen x is shifted
            // left by (resolution width - Size.x) / ratio, e.g. (1024 - 256) / 2 = 384.
            if (_options.IsLeftHandedMode)
                fingerPos = new Vector2(fingerPos.x - (Planet.Tools.Tools.NGUIScreenResolution.x - Size.x)/Planet.Tools.Tools.NGUIScreenRatio, fingerPos.y);
            return fingerPos;
        }

        private void WidgetOnChange()
        {
            // One-shot: the handler removes itself before recording the widget rectangle as
            // DeadArea.
            _widget.onChange -= WidgetOnChange;
            DeadArea = _widget.GetRect();
            OnReady();
        }

        protected virtual void OnReady()
        {
            Action handler = Ready;
            if (handler != null) handler();
        }

        private void ChangePosition(Vector2 newPosition)
        {
            // Equality check prevents repeated PositionChanged events for the same value.
            if (newPosition != Position)
            {
                Position = newPosition;
                DoPositionChanged(newPosition);
            }
        }

        private void DoPositionChanged(Vector2 position)
        {
            if (PositionChanged != null) PositionChanged(position);
        }

        private void OnJumpButtonClicked()
        {
            Action handler = JumpButtonClicked;
            if (handler != null) JumpButtonClicked();
        }

        protected virtual void OnJumpButtonPressed(bool state)
        {
            if (JumpButtonPressed != null) JumpButtonPressed(state);
        }

        private void UpdatePosition(Vector2 fingerPos)
        {
            if (_buttonPressed)
                return;

            // Example: center (100, 100), radius 100, finger (250, 100) gives (1.5, 0), clamped to
            // (1, 0). Clamping is per axis, so diagonals can reach (1, 1).
            Vector2 newPos = (fingerPos - _center)/_radius;
            newPos = new Vector2(Mathf.Clamp(newPos.x, -1, 1), Mathf.Clamp(newPos.y, -1, 1));
            ChangePosition(newPos);
        }

        private void CalculateStartLimit()
        {
            // Diameter in screen units: twice the buttons' local x times the root scale, truncated
            // to int, then divided by the ratio. With x 64, scale 1 and ratio 1, d is 128, giving
            // center (64, 64) and radius 64.
            var d = (int) (_buttons.localPosition.x*2*Obj.Transform.LocalScale.x)/Planet.Tools.Tools.NGUIScreenRatio;
            _center = new Vector2(d*0.5f, d*0.5f);
            _radius = d*0.5f;

            StartLimit = Size/Planet.Tools.Tools.NGUIScreenRatio;
        }
    }
}
