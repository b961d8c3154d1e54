/*
 * Dialog window with a text field. SetParameters configures the title, message, initial text,
 * buttons, length limit, keyboard type, and the password, focus, multi-line and font options.
 * SetValidationSymbols takes validation characters, InputText returns the current text, and
 * SubscribeOnVirtualSubmit hooks virtual keyboard submission.
 */
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.MessageWindow;

using Uniject;

namespace Planet.View.Shared.Windows.InputWindow
{
	public interface IInputWindowView : ITestableComponent, IInteractableView, IDialogWindowView, IMessageWindowView
    {
        string InputText { get; }

		void SetValidationSymbols(params char[] validationSymbols);
        void SetParameters(string windowName, string message, string inputText, string positiveButton, string negativeButton,
            int maxChars = 0, UIInput.KeyboardType type = UIInput.KeyboardType.Default, bool isPassword = false, bool focus = false, 
            bool multiLine = true, bool trueTypeFont = false);
        void SubscribeOnVirtualSubmit();
    }
}
