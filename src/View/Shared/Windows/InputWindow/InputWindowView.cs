/*
 * Dialog with a single text input. SetParameters clears and reconfigures the input (font, line
 * mode, keyboard, length limit, password mode), then passes the title and button labels to the
 * dialog. Focus is applied through a delayed action that reads the stored focus flag when it runs.
 * Optional validation accepts only a given set of characters. Close removes validation and the
 * submit hook before the base close. InputText exposes the typed value to subclasses that re-raise
 * Closed with extra data.
 */
using System;
using Planet.Controller;
using Planet.Enums.View;
using Planet.Tools;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.UIRootInheritor;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.Windows.InputWindow
{
    public class InputWindowView : DialogWindowView, IInputWindowView
    {
        private readonly IDelayedStartLauncher _delayedStartLauncher;
        private char[] _validationSymbols;
        [Specify("TextInput")]
        private UIInput _input;
        /// <summary>
        /// Focus requested by the last SetParameters or SubscribeOnVirtualSubmit; it is read when
        /// the delayed focus action runs, not when that action is scheduled.
        /// </summary>
        private bool _focus;
        private readonly UIFont _nguiFont;
        private readonly Font _unityFont;

        public InputWindowView(
            [Resource("Prefabs/View/Shared/Windows/InputWindow", ScenePath = "UI Root/ModalWindowsPanel")]TestableGameObject obj,
            IDelayedStartLauncher delayedStartLauncher, IUIRootInheritor inheritor, 
            [Resource("Fonts/TTF/Arial")]Font unityFont, [Resource("Fonts/MolotFont")]UIFont nguiFont)
            : base(obj, inheritor)
        {
            _delayedStartLauncher = delayedStartLauncher;
            _unityFont = unityFont;
            _nguiFont = nguiFont;
        }
        public string InputText { get { return _input.value; } }
        protected Color InputActiveTextColor
        {
            set { _input.activeTextColor = value; }
        }
        protected Color InputLabelColor
        {
            set { _input.label.color = value; }
        }
        public void SetParameters(
            string windowName,
            string message,
            string inputText,
            string positiveButton, 
            string negativeButton,
            int maxChars = 0,
            UIInput.KeyboardType type = UIInput.KeyboardType.Default,
            bool isPassword = false,
            bool focus = false,
            bool multiLine = true,
            bool trueTypeFont = false)
        {
            // Clears both the value and the label before the new label text is set below.
            // InputText reads the value, so the inputText shown in the label is not returned as
            // typed text.
            _input.label.text = _input.value = null;
            Position = new Vector3(0, 0, -200);
            _focus = focus;

            // Submit is hooked here only when DeviceInfo.ApiLevel is below 14, the same condition
            // Close uses to unhook it.
            if (DeviceInfo.ApiLevel < 14)
            {
                EventDelegate.Add(_input.onSubmit, OnSubmit);
            }

            // Both fonts are cast to UnityEngine.Object so the conditional has one type to assign
            // to ambigiousFont.
            _input.label.ambigiousFont = trueTypeFont ? (UnityEngine.Object)_unityFont : (UnityEngine.Object)_nguiFont;
            // A password input is always single-line, whatever multiLine says.
            _input.label.multiLine = !isPassword && multiLine;
            _input.keyboardType = type;
            // The default of 0 sets no limit in NGUI.
            _input.characterLimit = maxChars;
            _input.inputType = isPassword ? UIInput.InputType.Password : UIInput.InputType.Standard;
            _input.label.text = inputText;
            // Schedules focus using the _focus just stored; the dialog's SetParameters then sets
            // the title, message and buttons.
            SetFocusOnInput();
            SetParameters(windowName, message, positiveButton, negativeButton);
        }
        /// <summary>
        /// Hooks submit whatever the API level and forces focus on.
        /// </summary>
        public void SubscribeOnVirtualSubmit()
        {
            EventDelegate.Add(_input.onSubmit, OnSubmit);
            _focus = true;
            SetFocusOnInput();
        }
        /// <summary>
        /// A null or empty list is logged and ignored. Only one handler is kept however many
        /// calls are made, and Close removes it.
        /// </summary>
        public void SetValidationSymbols(params char[] validationSymbols)
        {
            if(validationSymbols == null || validationSymbols.Length == 0)
            {
                Logger.LogError("Validation symbols is empty!");
                return;
            }
            _validationSymbols = validationSymbols;
            _input.onValidate -= OnInputValidate;
            _input.onValidate += OnInputValidate;
        }
        public override void Close()
        {
            if (_validationSymbols != null)
            {
                _validationSymbols = null;
                _input.onValidate -= OnInputValidate;
            }
            if (DeviceInfo.ApiLevel < 14)
            {
                EventDelegate.Remove(_input.onSubmit, OnSubmit);
            }
            base.Close();
        }
        /// <summary>
        /// NGUI calls this for each typed character. Returning the character keeps it, and
        /// returning '\0' drops it; e.g. with symbols '0' to '9', typing 'a' is rejected.
        /// </summary>
        private char OnInputValidate(string text, int charIndex, char addedChar)
        {
            foreach (var validationSymbol in _validationSymbols)
            {
                if (Equals(validationSymbol, addedChar))
                {
                    return addedChar;
                }
            }
            return '\0';
        }
        private void SetFocusOnInput()
        {
            // Re-enables the input and applies the focus flag after 100 launcher units.
            _delayedStartLauncher.PerformAction(() =>
            {
                _input.enabled = true;
                _input.isSelected = _focus;
            },
                100, true);
        }
        /// <summary>
        /// Schedules the focus before the base Show runs; the delayed action applies it later.
        /// </summary>
        public override void Show()
        {
            SetFocusOnInput();
            base.Show();
        }
        /// <summary>
        /// Empty hook called when the input submits; subclasses override it to react to submission.
        /// </summary>
        protected virtual void OnSubmit()
        {
            
        }
    }
}
