/*
 * Base for HUD views: a Ready event plus the rectangle the view reports as its dead area.
 */
using System;

using Uniject;

using UnityEngine;

namespace Planet.View.Game.HUD
{
    public interface IBaseHUDView : ITestableComponent, IView
    {
        event Action Ready;

        Rect DeadArea { get; }
    }
}
