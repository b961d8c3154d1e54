/*
 * Interactable account view that raises ButtonClicked with an AccountButtonType.
 */
namespace Planet.View.AccountView
{
    using System;

    using Enums.View;

    using Uniject;

    public interface IAccountView : ITestableComponent, IInteractableView
    {
        event Action<AccountButtonType> ButtonClicked;
    }
}
