/*
 * Internal factory that creates the touch input controller and the keyboard input service, each
 * through its own method.
 */
namespace Planet.Service.UserInput
{
    using Planet.Controller.Input;

    internal interface IInputServiceFactory
    {
        ITouchInputController CreateTouchInputService();

        IKeyboardInputService CreateKeyboardInputService();
    }
}
