/*
 * Declares the touch input contract. An implementation raises the events below for building,
 * digging, dragging, moving, looking, selecting, and switching fly or sneak mode. Callers use the
 * methods to disable and enable input, finish a dig with its elapsed time, pass Rect dead areas,
 * and set hand mode, button and joystick scale, joystick visibility and the starting rotation
 * angle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Planet.Controller.Input {
    public interface ITouchInputController {

        event Action<Vector2> Build;
        event Action<Vector2, DigEventArgs> Dig;
        event Action<Vector2> DigStart;
        event Action DigStop;
        event Action<Vector2> DragBegin;
        event Action<Vector2> DragEnd;
        event Action<Vector2> DragMove;
        event Action<bool> FlyDown;
        event Action<bool> FlyModeSet;
        event Action<bool> FlyUp;
        event Action<Vector3> Look;
        event Action<Vector2> Move;
        event Action Ready;
        event Action<bool, Vector2> Select;
        event Action<bool> SneakModeSet;


        void Disable();
        void Enable();
        void FinishDig(float elapsedTime);
        void SetDeadAreas(List<Rect> rects);
        void SetFlyMode(bool flyMode);
        void SetJoystickVisibility(bool isVisible);
        void SetControlsDeadAreas(IEnumerable<Rect> rects);
        void SetLeftHandMode(bool isLeftHand);
        void SetScale(float buttonsScale, float joysticksScale);
        void InitializeRotationAngle(Vector2 angle);
        void SetChatDeadAreaEnabled(bool state);
        void SetAreEqualsPositionFlag(bool value);
    }
}
