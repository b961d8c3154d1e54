/*
 * In-game menu view that reports each click by its button type.
 */
using System;

using Planet.Enums.View;

using Uniject;

namespace Planet.View.GameMenu
{
    public interface IGameMenuView : ITestableComponent, IInteractableView
    {
        event Action<GameMenuButtonType> ButtonClicked;
    }
}
