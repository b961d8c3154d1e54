/*
 * Exposes an EscapePressed event, Enable and Disable methods, and a settable Lock flag.
 */
namespace Planet.Service
{
    using System;

    public interface IKeyboardInputService
    {
        event Action EscapePressed;

        bool Lock { get; set; }

        void Enable();
        void Disable();
    }
}
