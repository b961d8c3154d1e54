/*
 * Defines the on-screen controls. IControlsView raises events for the fly, jump and sneak buttons
 * and holds the fly and sneak mode flags. IJoystick reports the stick position, the finger it is
 * working with, and its own jump button. Both raise Ready and both accept left-hand mode. The
 * controls view takes separate scales for buttons and joysticks, while a joystick takes a single
 * scale.
 */
using System;

using Uniject;

using UnityEngine;

namespace Planet.View.Game.HUD.Controls
{
    public interface IControlsView : ITestableComponent, IView
    {
        event Action FlyButtonClick;
        event Action JumpButtonClick;
        event Action<bool> JumpButtonPress;
        event Action<Vector2> PositionChanged;
        event Action SneakButtonClick;
        event Action<bool> SneakButtonPress;
        event Action Ready;

        /// <summary>
        /// Holds the screen rectangles covered by the controls as an array, whereas a joystick
        /// exposes a single DeadArea rectangle.
        /// </summary>
        Rect[] DeadAreas { get; }
        bool IsFlyMode { get; set; }
        bool IsSneakMode { get; set; }
        IJoystick Joystick { get; }
        UIWidget Widget { get; }

        void EnableCross(bool value);
        void SetLeftHandMode(bool isLeftHand);
        void SetScale(float buttonsScale, float joysticksScale);
    }

    public interface IJoystick
    {
        event Action<bool> JumpButtonPressed;
        event Action JumpButtonClicked;
        event Action<Vector2> PositionChanged;
        event Action Ready;

        Vector2 Position { get; }
        Vector2 Size { get; }
        bool Visible { get; set; }
        int WorkingFinger { get; }
        Transform Transform { get; }
        Rect DeadArea { get; }

        void SetLeftHandMode(bool isLeftHand);
        void SetScale(float scale);
    }
}
