/*
 * Main menu view that reports button clicks and localization changes as a string, and refreshes
 * its info on demand.
 */
using System;

using Planet.Enums.View;

using Uniject;

namespace Planet.View.MainMenu.MainMenuView
{
    public interface IMainMenuView : ITestableComponent, IInteractableView
    {
        event Action<MainMenuButtonType> ButtonClicked;
        event Action<string> LocalizationChanged;

        void UpdateInfo();
    }
}
