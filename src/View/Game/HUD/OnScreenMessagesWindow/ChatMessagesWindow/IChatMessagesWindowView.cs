/*
 * Internal chat message window built on the shared message window base. Callers initialize its
 * width, collider size, message and line limits, maximum sizes and pivot, then add player
 * messages, scroll, clear or reset its size. It reports message clicks, resizing and a shrunk view
 * area.
 */
using System;

using Planet.View.Shared.OnScreenMessage;

using Uniject;

using UnityEngine;

namespace Planet.View.Game.HUD.OnScreenMessagesWindow.ChatMessagesWindow
{
	interface IChatMessagesWindowView : ITestableComponent, IBaseHUDView, IOnScreenMessagesWindowViewBase
    {
        event Action<IOnScreenMessage> MessageClicked;
        event Action<bool> Resizing;
        event Action ViewAreaShrunk;

        void Add(int playerId, string playerName, string message);
        void Clear();
        void Initialize(int width, Vector2 collidersSize, int maxMessagesCount, int maxLinesCount, Vector2 maxSize, int maxVisibleSize, UIWidget.Pivot pivot, UISprite parent);
        void ResetSize();
        void Scroll(float val);
    }
}
