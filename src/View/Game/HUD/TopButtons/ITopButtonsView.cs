/*
 * Top HUD button strip that reports clicks by button type and exposes its two backgrounds,
 * bottom-left position and dead areas. It also accepts a pixel offset and the chat toggle state.
 */
using System;

using Planet.Enums.View;

using Uniject;

using UnityEngine;

namespace Planet.View.Game.HUD.TopButtons
{
    public interface ITopButtonsView : ITestableComponent, IView
    {
        event Action<TopButtonsButtonType> ButtonClick;

        Vector2 BottomLeftPosition { get; }
        UISprite ChatButtonsBackground { get; }
        UISprite MenuButtonsBackground { get; }
        Rect[] DeadAreas { get; }

        void SetToggleChatButtonsState(bool state);
        void SetOffset(int pixels);
    }
}
