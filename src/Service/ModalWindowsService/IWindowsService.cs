/*
 * Gives get-only access to three shared window controllers, one each for dialog, input and message
 * windows.
 */
namespace Planet.Service.ModalWindowsService
{
    using Controller.Shared.Windows.DialogWindow;
    using Controller.Shared.Windows.InputWindow;
    using Controller.Shared.Windows.MessageWindow;

    public interface IWindowsService
    {
        IDialogWindowController DialogWindowController { get; }

        IInputWindowController InputWindowController { get; }

        IMessageWindowController MessageWindowController { get; }
    }
}
