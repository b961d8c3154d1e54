/*
 * Turns finger gestures and on-screen control events into game input events: look rotation,
 * movement, fly and sneak toggles, block selection, hold-to-dig and tap-to-build. The constructor
 * subscribes to the controls view and to the static FingerGesturesWrapper events. Gesture handlers
 * check _enabled and the dead areas through CanAction, update shared state (the dig and look
 * finger indices, the selecting, digging and building flags, the dig start time and the
 * accumulated rotation), then raise events. Lifting a finger does not end digging at once; it
 * starts a one-shot timer whose callback, ProcessFingerUp, stops digging unless a tap has just
 * built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Tools;
using Planet.View.Game.HUD.Controls;
using UnityEngine;

namespace Planet.Controller.Input
{
    public class TouchInputController : ITouchInputController
    {
        /// <summary>
        /// Seconds a finger must stay still on the same block before DigStart is raised;
        /// FingerGesturesWrapperFingerStationary compares it against differences of Time.time.
        /// </summary>
        private const float DigTimeDelay = 0.45f;

        private readonly IControlsView _controlsView;
        /// <summary>
        /// Dead areas copied from the controls view when it reports Ready; touches inside them
        /// start no look, select, dig or build.
        /// </summary>
        private readonly List<Rect> _controlsRects = new List<Rect>();
        /// <summary>
        /// Holds every rect passed to SetDeadAreas except the first, which goes to _chatRect
        /// instead.
        /// </summary>
        private readonly List<Rect> _rects = new List<Rect>();
        private readonly IDelayedStartLauncher _delayedStartLauncher;

        private bool _enabled;
        private bool _isBuilding;
        private bool _isDigging;
        private bool _isSelecting;
        private Rect _chatRect;
        /// <summary>
        /// Time.time at which the current hold began. Once digging starts it is moved back by
        /// DigTimeDelay, and FinishDig overwrites it with the caller's value.
        /// </summary>
        private float _timeDigStart;
        /// <summary>
        /// Index of the finger holding still for selecting and digging; -1 means none.
        /// </summary>
        private int _digFinger = -1;
        /// <summary>
        /// Index of the finger whose drag rotates the view; -1 means none, so drag moves from other
        /// fingers are ignored.
        /// </summary>
        private int _dragLookFinger = -1;
        /// <summary>
        /// Accumulated look angles with x as yaw and y as pitch, the reverse of the order in which
        /// Look receives them.
        /// </summary>
        private Vector2 _rotationAngle = Vector2.zero;
        /// <summary>
        /// Elapsed runs on a thread-pool thread, so ProcessFingerUp and the DigStop it may raise
        /// are posted back to the context the controller was created on.
        /// </summary>
        private readonly System.Timers.Timer _timer = new System.Timers.Timer();
        /// <summary>
        /// False while outside code reports that the targeted block has changed; in that state the
        /// dig timer restarts on every stationary tick.
        /// </summary>
        private bool _isCurrentBlockEqualOldBlock;
        /// <summary>
        /// When false, the chat rect stops counting as a dead area.
        /// </summary>
        private bool _checkChatRect = true;

        public TouchInputController(IControlsView controlsView, IDelayedStartLauncher delayedStartLauncher)
        {
            // One-shot, so each FingerUp yields a single ProcessFingerUp.
            _timer.AutoReset = false;
            // Captured on the constructing thread; if it is null, ProcessFingerUp runs directly on
            // the timer thread.
            var context = System.Threading.SynchronizationContext.Current;
            _timer.Elapsed += (a, b) =>
            {
                if (context != null) context.Post(_ => ProcessFingerUp(), null);
                else ProcessFingerUp();
            };
            _controlsView = controlsView;
            _delayedStartLauncher = delayedStartLauncher;
            // Control-view button and joystick events go through the On* methods, which drop fly,
            // move and sneak events while disabled.
            _controlsView.FlyButtonClick += ControlsViewOnFlyButtonClick;
            _controlsView.JumpButtonPress += ControlsViewOnJumpButtonPress;
            _controlsView.PositionChanged += ControlsViewOnPositionChanged;
            _controlsView.SneakButtonClick += ControlsViewOnSneakButtonClick;
            _controlsView.SneakButtonPress += ControlsViewOnSneakButtonPress;
            _controlsView.Ready += ControlsViewOnReady;

            // These handlers see every touch on screen, so each one filters by _enabled, dead
            // areas and finger index.
            FingerGesturesWrapper.DragMove += FingerGesturesWrapperDragMove;
            FingerGesturesWrapper.DragBegin += FingerGesturesWrapperDragBegin;
            FingerGesturesWrapper.DragEnd += FingerGesturesWrapperDragEnd;
            FingerGesturesWrapper.FingerStationaryBegin += FingerGesturesWrapperFingerStationaryBegin;
            FingerGesturesWrapper.FingerStationary += FingerGesturesWrapperFingerStationary;
            FingerGesturesWrapper.FingerStationaryEnd += FingerGesturesWrapperFingerStationaryEnd;
            FingerGesturesWrapper.FingerUp += FingerGesturesWrapperFingerUp;
            FingerGesturesWrapper.Tap += FingerGesturesWrapperOnTap;

            // Starts as the same block, so a first hold can reach digging without any outside
            // update.
            _isCurrentBlockEqualOldBlock = true;
        }

        public event Action<Vector2> Build;
        public event Action<Vector2, DigEventArgs> Dig;
        public event Action<Vector2> DigStart;
        public event Action DigStop;
        public event Action<Vector2> DragBegin;
        public event Action<Vector2> DragEnd;
        public event Action<Vector2> DragMove;
        public event Action<bool> FlyDown;
        public event Action<bool> FlyModeSet;
        public event Action<bool> FlyUp;
        public event Action<Vector3> Look;
        public event Action<Vector2> Move;
        public event Action Ready;
        public event Action<bool, Vector2> Select;
        public event Action<bool> SneakModeSet;

        /// <summary>
        /// Replaces the control dead areas rather than adding to them; it is fed the view's own
        /// DeadAreas when the view becomes ready.
        /// </summary>
        public void SetControlsDeadAreas(IEnumerable<Rect> rects)
        {
            _controlsRects.Clear();
            _controlsRects.AddRange(rects);
        }

        /// <summary>
        /// The first rect is the chat area, kept apart so SetChatDeadAreaEnabled can switch it on
        /// and off; the rest become general dead areas. The list must hold at least one rect, since
        /// rects[0] is read unconditionally.
        /// </summary>
        public void SetDeadAreas(List<Rect> rects)
        {
            _chatRect = rects[0];

            _rects.Clear();
            for (int i = 1; i < rects.Count; i++)
            {
                _rects.Add(rects[i]);
            }
        }

        public void SetAreEqualsPositionFlag(bool value)
        {
            _isCurrentBlockEqualOldBlock = value;
        }
        
        /// <summary>
        /// Raises DigStop before clearing the digging flag so listeners end any dig in progress;
        /// _enabled goes false at once, so gestures are ignored immediately.
        /// </summary>
        public void Disable()
        {
            _enabled = false;
            OnDigStop();
            _isDigging = false;
            _controlsView.Close();
        }

        /// <summary>
        /// Unlike Disable, this does not act at once: _enabled becomes true only when the delayed
        /// launcher runs the action, while the view is shown immediately.
        /// </summary>
        public void Enable()
        {
            _delayedStartLauncher.PerformAction(() => _enabled = true, 50, true);
            _controlsView.Show();
        }

        /// <summary>
        /// Resets the hold to its start and raises DragBegin with a zero position; outside split
        /// mode, UserInputService turns that DragBegin into DigStop.
        /// </summary>
        public void FinishDig(float elapsedTime)
        {
            _timeDigStart = elapsedTime;
            _isSelecting = false;
            _isDigging = false;
            _isCurrentBlockEqualOldBlock = true;

            OnDragBegin(Vector2.zero);
        }

        public void SetFlyMode(bool flyMode)
        {
            _controlsView.IsFlyMode = flyMode;
        }

        public void SetJoystickVisibility(bool isVisible)
        {
            _controlsView.Joystick.Visible = isVisible;
        }

        /// <summary>
        /// Re-subscribes ControlsViewOnReady because that handler detaches itself after one call;
        /// the next Ready after the layout change then refreshes _controlsRects.
        /// </summary>
        public void SetLeftHandMode(bool isLeftHand)
        {
            _controlsView.SetLeftHandMode(isLeftHand);
            _controlsView.Ready += ControlsViewOnReady;
        }

        public void SetScale(float buttonsScale, float joysticksScale)
        {
            _controlsView.SetScale(buttonsScale, joysticksScale);
        }

        /// <summary>
        /// Swaps the incoming values so x becomes pitch and y becomes yaw, then folds a pitch above
        /// 89 into the negative range. Example: an incoming x of 300 becomes pitch -60, which fits
        /// the ±89 clamp applied while dragging.
        /// </summary>
        public void InitializeRotationAngle(Vector2 angle)
        {
            _rotationAngle = new Vector2(angle.y, angle.x);
            if (_rotationAngle.y > 89f)
            {
                _rotationAngle.y -= 360f;
            }
        }

        public void SetChatDeadAreaEnabled(bool state)
        {
            _checkChatRect = state;
        }

        private void OnBuild(Vector2 fingerPosition)
        {
            var handler = Build;
            if (handler != null) handler(fingerPosition);
        }

        private void OnDig(Vector2 fingerPosition, DigEventArgs eventArgs)
        {
            var handler = Dig;
            if (handler != null)
            {
                handler(fingerPosition, eventArgs);
            }
        }

        private void OnDigStart(Vector2 fingerPosition)
        {
            var handler = DigStart;
            if (handler != null)
            {
                handler(fingerPosition);
            }
        }

        private void OnDigStop()
        {
            var handler = DigStop;
            if (handler != null)
            {
                handler();
            }
        }

        protected virtual void OnDragBegin(Vector2 position)
        {
            var handler = DragBegin;
            if (handler != null)
            {
                handler(position);
            }
        }

        protected virtual void OnDragEnd(Vector2 position)
        {
            var handler = DragEnd;
            if (handler != null) handler(position);
        }

        protected virtual void OnDragMove(Vector2 position)
        {
            var handler = DragMove;
            if (handler != null)
            {
                handler(position);
            }
        }

        /// <summary>
        /// Fly, move and sneak events are dropped while disabled; the dig, select, build and drag
        /// events raised by the other On* methods have no such check.
        /// </summary>
        protected virtual void OnFlyDown(bool state)
        {
            if (!_enabled)
            {
                return;
            }

            var handler = FlyDown;
            if (handler != null) handler(state);
        }

        protected virtual void OnFlyModeSet(bool isFlyMode)
        {
            if (!_enabled)
            {
                return;
            }

            var handler = FlyModeSet;
            if (handler != null) handler(isFlyMode);
        }

        protected virtual void OnFlyUp(bool state)
        {
            if (!_enabled)
            {
                return;
            }

            var handler = FlyUp;
            if (handler != null) handler(state);
        }

        protected virtual void OnMove(Vector2 vector2)
        {
            if (!_enabled)
            {
                return;
            }

            var handler = Move;
            if (handler != null) handler(vector2);
        }

        protected virtual void OnReady()
        {
            var handler = Ready;
            if (handler != null) handler();
        }

        private void OnSelect(bool state, Vector2 fingerPosition)
        {
            var handler = Select;
            if (handler != null) handler(state, fingerPosition);
        }

        protected virtual void OnSneakModeSet(bool isSneakMode)
        {
            if (!_enabled)
            {
                return;
            }

            var handler = SneakModeSet;
            if (handler != null)
            {
                handler(isSneakMode);
            }
        }

        /// <summary>
        /// Toggles the mode stored on the view and reports the new value; while disabled, the view
        /// still flips but nothing is raised.
        /// </summary>
        private void ControlsViewOnFlyButtonClick()
        {
            _controlsView.IsFlyMode = !_controlsView.IsFlyMode;
            OnFlyModeSet(_controlsView.IsFlyMode);
        }

        /// <summary>
        /// The jump button drives FlyUp and the sneak button press drives FlyDown, each passing its
        /// pressed state.
        /// </summary>
        private void ControlsViewOnJumpButtonPress(bool state)
        {
            OnFlyUp(state);
        }

        private void ControlsViewOnPositionChanged(Vector2 vector2)
        {
            OnMove(vector2);
        }

        /// <summary>
        /// Detaches itself so each subscription handles one Ready from the view, then loads the
        /// view's dead areas before telling listeners the controls are ready.
        /// </summary>
        private void ControlsViewOnReady()
        {
            _controlsView.Ready -= ControlsViewOnReady;
            SetControlsDeadAreas(_controlsView.DeadAreas);
            OnReady();
        }

        private void ControlsViewOnSneakButtonClick()
        {
            _controlsView.IsSneakMode = !_controlsView.IsSneakMode;
            OnSneakModeSet(_controlsView.IsSneakMode);
        }

        private void ControlsViewOnSneakButtonPress(bool state)
        {
            OnFlyDown(state);
        }

        /// <summary>
        /// Claims the look finger only when the drag starts outside all dead areas; no DragBegin
        /// event is raised here.
        /// </summary>
        private void FingerGesturesWrapperDragBegin(int fingerIndex, Vector2 position, Vector2 delta)
        {
            if (!_enabled)
            {
                return;
            }

            if (!CanAction(position))
            {
                return;
            }


            _dragLookFinger = fingerIndex;
        }

        /// <summary>
        /// Raises DragEnd for any finger, not only the look finger, and resets the digging and
        /// same-block flags.
        /// </summary>
        private void FingerGesturesWrapperDragEnd(int fingerIndex, Vector2 position, Vector2 delta)
        {
            if (!_enabled)
            {
                return;
            }

            if (_dragLookFinger == fingerIndex)
            {
                _dragLookFinger = -1;
            }

            OnDragEnd(position);
            _isDigging = false;
            _isCurrentBlockEqualOldBlock = true;
        }

        /// <summary>
        /// Nothing is accumulated while no Look handler is attached.
        /// </summary>
        private void FingerGesturesWrapperDragMove(int fingerIndex, Vector2 position, Vector2 delta)
        {
            var handler = Look;
            if (handler == null)
            {
                return;
            }

            if (!_enabled)
            {
                return;
            }


            if (fingerIndex == _dragLookFinger)
            {
                // Screen-up is negated, and the delta is scaled by 0.33 on tablets and 0.5
                // otherwise. Example: a phone drag of (10, 4) adds 5 to yaw and -2 to pitch.
                delta.y = -delta.y;
                if (DeviceInfo.IsTablet)
                {
                    delta *= 0.33f;
                }
                else
                {
                    delta *= 0.5f;
                }
                _rotationAngle += delta;
                // Pitch is clamped to ±89 degrees, keeping it short of straight up or down.
                _rotationAngle.y = Mathf.Clamp(_rotationAngle.y, -89f, 89f);
                
                // Look receives (pitch, yaw, 0), which UserInputService turns into a quaternion.
                handler(new Vector3(_rotationAngle.y, _rotationAngle.x, 0f));
                
                // While digging, the drag does not raise DragMove, so outside split mode the
                // selection does not follow the finger.
                if (!_isDigging)
                {
                    OnDragMove(position);
                }
            }
        }

        /// <summary>
        /// Called repeatedly while the dig finger holds still, and raises Dig on each call.
        /// </summary>
        private void FingerGesturesWrapperFingerStationary(int fingerIndex, Vector2 fingerPos, float elapsedTime)
        {
            if (!_enabled)
            {
                return;
            }

            if (!CanAction(fingerPos))
            {
                return;
            }

            if (fingerIndex == _digFinger)
            {
                // Restarts the timer on the first tick of a hold or whenever the target block has
                // changed. While _isCurrentBlockEqualOldBlock stays false this runs every tick, so
                // elapsed time stays at zero and digging cannot start.
                if (!_isSelecting || !_isCurrentBlockEqualOldBlock)
                {
                    _timeDigStart = Time.time;
                    _isSelecting = true;
                    OnSelect(true, fingerPos);
                }

                // Example: a hold selected at 10.00 passes the 0.45 s delay at 10.50; the start is
                // rewritten to 10.05, so start plus delay marks the moment digging began.
                if (!_isDigging && Time.time - _timeDigStart > DigTimeDelay)
                {
                    _isDigging = true;
                    _timeDigStart = Time.time - DigTimeDelay;
                    OnDigStart(fingerPos);
                }

                // Dig is raised on every tick, including before the delay has passed, with the
                // current start time and the delay.
                var args = new DigEventArgs(_timeDigStart, DigTimeDelay);
                OnDig(fingerPos, args);
            }
        }

        /// <summary>
        /// Claims the finger for digging and selects at its position. If the block has changed, it
        /// raises DragBegin with zero and clears digging; outside split mode, UserInputService maps
        /// that DragBegin to DigStop.
        /// </summary>
        private void FingerGesturesWrapperFingerStationaryBegin(int fingerIndex, Vector2 fingerPos)
        {
            if (!_enabled)
            {
                return;
            }

            if (!CanAction(fingerPos))
            {
                return;
            }

            _digFinger = fingerIndex;
            OnSelect(true, fingerPos);
            if (!_isCurrentBlockEqualOldBlock)
            {
                OnDragBegin(Vector2.zero);
                _isDigging = false;
            }
        }

        /// <summary>
        /// Has no _enabled check, so the finger is released even when input was disabled mid-hold.
        /// </summary>
        private void FingerGesturesWrapperFingerStationaryEnd(int fingerIndex, Vector2 fingerPos)
        {
            if (_digFinger == fingerIndex)
            {
                _digFinger = -1;
            }
        }

        /// <summary>
        /// Does not check the finger index: any lift schedules ProcessFingerUp 50 ms later, so a
        /// Tap raised within that window has already set _isBuilding.
        /// </summary>
        private void FingerGesturesWrapperFingerUp(int i, Vector2 vector2)
        {
            if (!_enabled)
            {
                return;
            }

            _isCurrentBlockEqualOldBlock = true;
            _timer.Interval = 50;
            _timer.Start();
        }

        /// <summary>
        /// Ignored while digging. Otherwise it builds and raises DigStop, and _isBuilding makes the
        /// pending ProcessFingerUp skip its own DigStop.
        /// </summary>
        private void FingerGesturesWrapperOnTap(Vector2 fingerPos)
        {
            if (!_enabled)
            {
                return;
            }

            if (!CanAction(fingerPos))
            {
                return;
            }

            if (_isDigging)
            {
                return;
            }

            OnBuild(fingerPos);
            _isBuilding = true;
            OnDigStop();
        }

        /// <summary>
        /// True only when the point lies outside every general and control dead area and, if the
        /// chat check is on, outside the chat rect.
        /// </summary>
        private bool CanAction(Vector2 fingerPos)
        {
            if (!_enabled)
            {
                return false;
            }

            return CheckRects(fingerPos, _rects) &&
                   CheckRects(fingerPos, _controlsRects) &&
                   !(CheckRect(fingerPos, _chatRect) && _checkChatRect);
        }

        /// <summary>
        /// Returns true when no rect contains the point, so an empty list always passes.
        /// </summary>
        private bool CheckRects(Vector2 fingerPos, List<Rect> rects)
        {
            for (int i = 0; i < rects.Count; i++)
            {
                if (CheckRect(fingerPos, rects[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// allowInverse lets rects with negative width or height still match.
        /// </summary>
        private static bool CheckRect(Vector2 fingerPos, Rect rect)
        {
            return rect.Contains(fingerPos, true);
        }

        /// <summary>
        /// A lift that followed a build leaves the dig state alone; otherwise DigStop is raised and
        /// digging is cleared. The selecting and building flags reset in both cases, so the next
        /// hold restarts its dig timer.
        /// </summary>
        private void ProcessFingerUp()
        {
            if (!_isBuilding)
            {
                OnDigStop();
                _isDigging = false;
            }
            _isSelecting = false;
            _isBuilding = false;
        }        
    }

    /// <summary>
    /// Snapshot sent with each Dig event: the hold's start time, already shifted once digging has
    /// begun, and the fixed delay.
    /// </summary>
    public class DigEventArgs
    {
        public DigEventArgs(float timeDigStart, float digTimeDelay)
        {
            TimeDigStart = timeDigStart;
            DigTimeDelay = digTimeDelay;
        }

        public float DigTimeDelay { get; set; }

        public float TimeDigStart { get; set; }
    }
}
