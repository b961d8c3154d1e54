/*
 * Combines the touch input controller and the keyboard service, both built by the factory, into
 * one source of player input events. Most touch events are relayed unchanged; look rotation
 * becomes a quaternion, with pitch inverted when the options ask for it. In split control mode,
 * select, dig, dig-start and build positions are replaced by the screen center, and selection is
 * driven by the time controller's ticks instead of drags. The constructor registers both
 * controllers, which Enable, Disable and the pass-through setters then call into.
 */
using System;
using System.Collections.Generic;
using Planet.Controller;
using Planet.Controller.Input;
using Planet.Model.Options;
using UnityEngine;
using Planet.Service;
using Planet.Service.UserInput;
using Quaternion = UnityEngine.Quaternion;

namespace Planet.Service.UserInput
{

    class UserInputService : IUserInputService
    {
        private readonly IInputServiceFactory _inputServiceFactory;
        private readonly IOptions _options;
        private readonly ITimeController _timeController;
        private bool _flyMode;
        private IKeyboardInputService _keyboardInputService;
        private ITouchInputController _touchInputController;
        /// <summary>
        /// Computed once, when the type is first used, from the screen size at that moment; on a
        /// 1920×1080 screen it is (960, 540).
        /// </summary>
        private static readonly Vector2 ScreenCenter = new Vector2(Screen.width * .5f, Screen.height * .5f);
        private bool _isLeftHand;
        private bool _isSplitControlMode;

        public UserInputService(IInputServiceFactory inputServiceFactory, IOptions options, ITimeController timeController)
        {
            _inputServiceFactory = inputServiceFactory;
            _options = options;
            _timeController = timeController;
            // The initial fly state comes from options; later changes arrive through OnFlyModeSet.
            _flyMode = _options.IsFlying;
            // Runs before the controllers exist; since _isSplitControlMode starts false, a false
            // option returns early and raises nothing.
            SetSplitControlMode(_options.IsSplitControlMode);
            RegisterKeyboardController();
            RegisterTouchInputController();
        }


        public event Action<bool> FlyDown;
        public event Action<bool> FlyModeSet;
        public event Action<bool> FlyUp;
        public event Action<Quaternion> Look;
        public event Action<Vector2> Move;
        public event Action Ready;
        public event Action<bool> SneakModeSet;
        public event Action<Vector2, DigEventArgs> Dig;
        public event Action<Vector2> DigStart;
        public event Action DigStop;
        public event Action<bool, Vector2> Select;
        public event Action<Vector2> Build;
        public event Action EscapePressed;
        public event Action<bool> UserInputStateChanged;
        
        /// <summary>
        /// Attached to Tick only in split mode; each tick while enabled selects again at the screen
        /// center.
        /// </summary>
        private void TimeControllerOnTick()
        {
            if (!Enabled)
            {
                return;
            }

            OnSelect(true, ScreenCenter);
        }

        public bool Enabled { get; private set; }

        /// <summary>
        /// The equality check keeps Tick from being attached twice. Leaving split mode detaches it
        /// and raises Select(false) to clear the centered selection.
        /// </summary>
        public void SetSplitControlMode(bool isSplitControlMode)
        {
            if (_isSplitControlMode == isSplitControlMode)
            {
                return;
            }

            if (isSplitControlMode)
            {
                _timeController.Tick += TimeControllerOnTick;
            }
            else
            {
                _timeController.Tick -= TimeControllerOnTick;
                OnSelect(false, Vector3.zero);
            }

            _isSplitControlMode = isSplitControlMode;
        }

        public void SetScale(float buttonsScale, float joysticksScale)
        {
            _touchInputController.SetScale(buttonsScale, joysticksScale);
        }

        public void InitializeRotationAngle(Vector2 angle)
        {
            _touchInputController.InitializeRotationAngle(angle);
        }

        public void SetChatDeadAreaEnabled(bool state)
        {
            _touchInputController.SetChatDeadAreaEnabled(state);
        }

        /// <summary>
        /// In split mode, clears the centered selection first, then disables both sources and
        /// announces the state change.
        /// </summary>
        public void Disable()
        {
            Enabled = false;
            if (_isSplitControlMode)
            {
                OnSelect(false, Vector3.zero);
            }
            _touchInputController.Disable();
            _keyboardInputService.Disable();
            OnUserInputStateChanged(false);
        }

        /// <summary>
        /// Enabled is true here at once, while the touch controller turns its own gestures on only
        /// after a delay.
        /// </summary>
        public void Enable()
        {
            Enabled = true;
            _touchInputController.Enable();
            _keyboardInputService.Enable();
            OnUserInputStateChanged(true);
        }

        /// <summary>
        /// Ready is attached last and detaches itself in TouchInputControllerOnReady; the drag
        /// events go to handlers that act only outside split mode.
        /// </summary>
        public void RegisterTouchInputController()
        {
            _touchInputController = _inputServiceFactory.CreateTouchInputService();
            _touchInputController.FlyDown += OnFlyDown;
            _touchInputController.FlyModeSet += OnFlyModeSet;
            _touchInputController.FlyUp += OnFlyUp;
            _touchInputController.Look += OnLook;
            _touchInputController.Move += OnMove;
            _touchInputController.SneakModeSet += OnSneakModeSet;
            _touchInputController.Dig += OnDig;
            _touchInputController.DigStart += OnDigStart;
            _touchInputController.DigStop += TouchInputControllerOnDigStop;
            _touchInputController.Select += OnSelect;
            _touchInputController.Build += OnBuild;
            _touchInputController.DragBegin += TouchInputControllerDragBegin;
            _touchInputController.DragEnd += TouchInputControllerDragEnd;
            _touchInputController.DragMove += TouchInputControllerDragMove;
            _touchInputController.SetFlyMode(_options.IsFlying);
            _touchInputController.Ready += TouchInputControllerOnReady;
        }

        public void SetJoystickVisibility(bool isVisible)
        {
            _touchInputController.SetJoystickVisibility(isVisible);
        }

        public void RegisterKeyboardController()
        {
            _keyboardInputService = _inputServiceFactory.CreateKeyboardInputService();
            _keyboardInputService.EscapePressed += KeyboardInputServiceOnEscapePressed;
        }

        /// <summary>
        /// Escape is relayed without checking Enabled.
        /// </summary>
        private void KeyboardInputServiceOnEscapePressed()
        {
            if (EscapePressed != null)
            {
                EscapePressed();
            }
        }

        public void FinishDig(float elapsedTime)
        {
            _touchInputController.FinishDig(elapsedTime);
        }

        public void SetAreEqualsPositionFlag(bool value)
        {
            _touchInputController.SetAreEqualsPositionFlag(value);
        }

        public void SetDeadAreas(List<Rect> rects)
        {
            _touchInputController.SetDeadAreas(rects);
        }

        /// <summary>
        /// Skips unchanged values. Otherwise it re-attaches the Ready relay, which detached itself
        /// after the previous Ready, so the next Ready after the layout change is passed on.
        /// </summary>
        public void SetLeftHandMode(bool isLeftHand)
        {
            if (_isLeftHand == isLeftHand)
            {
                return;
            }
            _isLeftHand = isLeftHand;
            _touchInputController.SetLeftHandMode(isLeftHand);
            _touchInputController.Ready += TouchInputControllerOnReady;
        }

        private void KeyboardInputServiceLeftShiftPressed()
        {
            if (_flyMode)
            {
                OnFlyDown(true);
            }
            else
            {
                OnSneakModeSet(true);
            }
        }

        private void KeyboardInputServiceLeftShiftReleased()
        {
            if (_flyMode)
            {
                OnFlyDown(false);
            }
            else
            {
                OnSneakModeSet(false);
            }
        }

        private void KeyboardInputServiceSpaceDoublePressed()
        {
            _flyMode = !_flyMode;
            OnFlyModeSet(_flyMode);
        }

        private void KeyboardInputServiceSpaceReleased()
        {
            OnFlyUp(false);
        }

        /// <summary>
        /// Outside split mode, drags drive selection: starting a drag stops digging, moving it
        /// selects at the finger, and ending it clears the selection and stops digging. In split
        /// mode these do nothing because ticks select at the center.
        /// </summary>
        private void TouchInputControllerDragBegin(Vector2 position)
        {
            if (!_isSplitControlMode)
            {
                OnDigStop();
            }
        }

        private void TouchInputControllerDragEnd(Vector2 position)
        {
            if (!_isSplitControlMode)
            {
                OnSelect(false, Vector2.zero);
                OnDigStop();
            }
        }

        private void TouchInputControllerDragMove(Vector2 position)
        {
            if (!_isSplitControlMode)
            {
                OnSelect(true, position);
            }
        }

        private void TouchInputControllerOnDigStop()
        {
            OnDigStop();
        }

        /// <summary>
        /// Unsubscribes before raising, so each subscription passes on one Ready.
        /// </summary>
        private void TouchInputControllerOnReady()
        {
            _touchInputController.Ready -= TouchInputControllerOnReady;
            OnReady();
        }

        /// <summary>
        /// In split mode the finger position is dropped and the build targets the screen center;
        /// OnDig and OnDigStart do the same.
        /// </summary>
        private void OnBuild(Vector2 fingerPosition)
        {
            if (_isSplitControlMode)
            {
                fingerPosition = ScreenCenter;
            }

            var handler = Build;
            if (handler != null) handler(fingerPosition);
        }

        private void OnDig(Vector2 fingerPosition, DigEventArgs eventArgs)
        {
            if (_isSplitControlMode)
            {
                fingerPosition = ScreenCenter;
            }
            var handler = Dig;
            if (handler != null)
            {
                handler(fingerPosition, eventArgs);
            }
        }

        private void OnDigStart(Vector2 fingerPosition)
        {
            if (_isSplitControlMode)
            {
                fingerPosition = ScreenCenter;
            }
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

        protected virtual void OnReady()
        {
            var handler = Ready;
            if (handler != null) handler();
        }

        protected virtual void OnFlyDown(bool state)
        {
            var handler = FlyDown;
            if (handler != null) handler(state);
        }

        /// <summary>
        /// Stores the mode so _flyMode matches the last value reported by the touch controls.
        /// </summary>
        protected virtual void OnFlyModeSet(bool isFlyMode)
        {
            _flyMode = isFlyMode;
            var handler = FlyModeSet;
            if (handler != null)
            {
                handler(isFlyMode);
            }
        }

        protected virtual void OnFlyUp(bool state)
        {
            var handler = FlyUp;
            if (handler != null)
            {
                handler(state);
            }
        }

        /// <summary>
        /// Skips the conversion when no listener is attached. The touch controller sends (pitch,
        /// yaw, 0); with InvertYAxis, (30, 90, 0) becomes (-30, 90, 0) before Quaternion.Euler.
        /// </summary>
        protected virtual void OnLook(Vector3 rotation)
        {
            var handler = Look;
            if (handler == null)
            {
                return;
            }

            if (_options.InvertYAxis)
            {
                rotation = new Vector3(-rotation.x, rotation.y, rotation.z);
            }
            handler(Quaternion.Euler(rotation));
        }

        protected virtual void OnMove(Vector2 position)
        {
            var handler = Move;
            if (handler != null)
            {
                handler(position);
            }
        }

        /// <summary>
        /// Every Select, whether from the touch controller, the drag handlers or ticks, passes
        /// through here and gets the screen center in split mode.
        /// </summary>
        private void OnSelect(bool state, Vector2 fingerPosition)
        {
            if (_isSplitControlMode)
            {
                fingerPosition = ScreenCenter;
            }
            var handler = Select;
            if (handler != null) handler(state, fingerPosition);
        }

        /// <summary>
        /// Raised by Enable and Disable after both sources have been switched.
        /// </summary>
        private void OnUserInputStateChanged(bool state)
        {
            if (UserInputStateChanged != null)
            {
                UserInputStateChanged(state);
            }
        }

        protected virtual void OnSneakModeSet(bool isSneakMode)
        {
            var handler = SneakModeSet;
            if (handler != null)
            {
                handler(isSneakMode);
            }
        }

        protected virtual void OnSpacePressed()
        {
            OnFlyUp(true);
        }
    }
}
