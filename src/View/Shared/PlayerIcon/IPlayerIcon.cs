/*
 * Poolable player icon initialized from a skin name, texture and offset. It supports colour,
 * rotation, an animation toggle, write-only blackening and a click event.
 */
using System;
using Planet.Tools.Pool;
using Uniject;
using UnityEngine;

namespace Planet.View.Shared.PlayerIcon
{
    public interface IPlayerIcon : ITestableComponent, IPoolable
    {
        event Action Clicked;

        bool Blackened { set; }

        void Initialize(string skin, Texture2D texture, Vector2 textureOffset);
        void SetAnimationState(bool state);
        void SetColor(Color color);
        void Rotate(float angle);
    }
}
