/*
 * Adds an EscapePressed event to IView; IAccountView builds on it.
 */
namespace Planet.View
{
    using System;

    using Uniject;

    public interface IInteractableView : ITestableComponent, IView
    {
        event Action EscapePressed;
    }
}
