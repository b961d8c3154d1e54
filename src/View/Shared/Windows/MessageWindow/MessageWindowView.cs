/*
 * Modal window showing a title, a multi-line message and one button whose label defaults to Ok.
 */
using Planet.Enums;
using Planet.Enums.View;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.Windows.MessageWindow
{
    public class MessageWindowView : ModalWindowViewBase, IMessageWindowView
    {
        [Specify("MessageLabel")]
        private UILabel _messageLabel;
        public MessageWindowView(
            [Resource("Prefabs/View/Shared/Windows/MessageWindow", ScenePath = "UI Root/ModalWindowsPanel")]TestableGameObject obj,
            IUIRootInheritor inheritor)
            : base(obj, inheritor)
        {
        }
        protected UILabel MessageLabel { get { return _messageLabel; } }
        /// <summary>
        /// With maxLinesCount 0, the label grows in height to fit any text. A positive count caps
        /// the lines and shrinks the text to fit, e.g. 3 keeps a long message within three lines.
        /// </summary>
        public virtual void SetParameters(string windowName,
            string messageText,
            string negativeButton = null,
            int maxLinesCount = 0)
        {
            MessageLabel.text = messageText;
            MessageLabel.maxLineCount = maxLinesCount;
            MessageLabel.overflowMethod = maxLinesCount == 0
                ? UILabel.Overflow.ResizeHeight
                : UILabel.Overflow.ShrinkContent;
            MessageLabel.multiLine = true;
            base.SetParameters(windowName, negativeButton ?? LangResources.Windows.Ok);
        }
    }
}
