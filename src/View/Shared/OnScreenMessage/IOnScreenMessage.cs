/*
 * Poolable on-screen message with an id, text, pivot, size and metadata. Initialize sets its text,
 * colour, enabled state, pivot, width, line limit and parent, plus an optional background and
 * collider width. SetAfter places it after another message. It raises Clicked with itself and
 * exposes a delayed start launcher.
 */
using System;
using UnityEngine;
using Uniject;

using Planet.Controller;
using Planet.Tools.Pool;

namespace Planet.View.Shared.OnScreenMessage
{
    public interface IOnScreenMessage : ITestableComponent, IPoolable
    {
        event Action<IOnScreenMessage> Clicked;
	    
        ITransform CachedTransform { get; }
        int Id { get; }
        int Metadata { get; set; }
        UIWidget.Pivot Pivot { get; set; }
        Vector2 Size { get; }
        string Text { get; set; }
        IDelayedStartLauncher DelayedStartLauncher { get; }

        void Initialize(string text, int id, bool isEnabled, Color color, UIWidget.Pivot pivot, int messageWith,
            int maxLines, ITransform parentTransform, bool withBackground = false, int collidersWidth = 0);
        void SetAfter(IOnScreenMessage onScreenMessage);
        void SetColliderWidth(float width);
        void SetScrollView(UIScrollView scrollView);
    }
}
