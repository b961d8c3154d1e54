/*
 * Base view contract: Show, optionally with an int z-index, Close, an IsShown flag and a Destroyed
 * event.
 */
namespace Planet.View
{
    using System;

    using Uniject;

    public interface IView : ITestableComponent
    {
        event Action Destroyed;

        bool IsShown { get; }

        void Close();

        void Show();
        
        void Show(int zIndex);
    }
}
