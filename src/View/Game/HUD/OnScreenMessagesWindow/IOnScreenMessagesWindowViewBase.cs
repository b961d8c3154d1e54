/*
 * Shared base for message windows: adding a message, with or without a colour, returns the created
 * message, and Toggle switches the window.
 */
using Planet.View.Shared.OnScreenMessage;

using Uniject;

using UnityEngine;

namespace Planet.View.Game.HUD.OnScreenMessagesWindow
{
	interface IOnScreenMessagesWindowViewBase : ITestableComponent, IBaseHUDView
    {
        IOnScreenMessage Add(string message, Color color);
        IOnScreenMessage Add(string message);

        void Toggle();
    }
}
