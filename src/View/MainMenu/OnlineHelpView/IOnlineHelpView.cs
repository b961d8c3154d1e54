/*
 * Help screen view that reports which help type's button was clicked.
 */
using System;

using Planet.Enums.View;

using Uniject;

namespace Planet.View.MainMenu.OnlineHelpView
{
    public interface IOnlineHelpView : ITestableComponent, IInteractableView
    {
        event Action<HelpType> ButtonClicked;
    }
}
