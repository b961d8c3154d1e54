/*
 * Options screen that reports clicks on clickable items and new float values from sliders. It can
 * turn its background on and off, and initializes its items separately for in-game use.
 */
using System;

using Planet.Enums.View;

using Uniject;

namespace Planet.View.MainMenu.Options
{
    public interface IOptionsView : ITestableComponent, IInteractableView
    {
        event Action<ClickableOptionsItemType> ClickableOptionsItemClicked;

        event Action<SliderOptionsItemType, float> SliderOptionsItemChanged;

        void DisableBackground();
        void EnableBackground();
        void Initialize();

        void InitializeOptionsItem(bool inGame);
    }
}
