/*
 * Publishes gameplay input as events: movement as a Vector2, looking as a Quaternion, building,
 * digging with start, progress and stop, fly and sneak toggles, selection and escape. Touch and
 * keyboard controllers are attached through their Register methods. Enable and Disable switch the
 * service, and UserInputStateChanged carries a bool.
 */
namespace Planet.Service.UserInput
{
    using System;
    using System.Collections.Generic;

    using Controller.Input;
    
    using UnityEngine;

    public interface IUserInputService
    {
        event Action<Vector2> Build;

        /// <summary>
        /// Carries a screen position and DigEventArgs; FinishDig takes the elapsed time as a float.
        /// </summary>
        event Action<Vector2, DigEventArgs> Dig;

        event Action<Vector2> DigStart;

        event Action DigStop;

        event Action<bool> FlyDown;

        event Action<bool> FlyModeSet;

        event Action<bool> FlyUp;

        event Action<Quaternion> Look;

        event Action<Vector2> Move;

        event Action Ready;

        event Action<bool, Vector2> Select;

        event Action<bool> SneakModeSet;
        event Action EscapePressed;

        event Action<bool> UserInputStateChanged;

        bool Enabled { get; }

        void Disable();

        void Enable();

        void FinishDig(float elapsedTime);

        void RegisterTouchInputController();

        void SetDeadAreas(List<Rect> rects);

        void SetJoystickVisibility(bool isVisible);
        void RegisterKeyboardController();

        void SetLeftHandMode(bool isLeftHand);
        void SetSplitControlMode(bool isSplitControlMode);
        /// <summary>
        /// Button and joystick scales are set separately.
        /// </summary>
        void SetScale(float buttonsScale, float joysticksScale);
        /// <summary>
        /// Takes a Vector2 angle, while Look reports rotations as a Quaternion.
        /// </summary>
        void InitializeRotationAngle(Vector2 angle);
        void SetChatDeadAreaEnabled(bool state);
        void SetAreEqualsPositionFlag(bool value);
    }
}
