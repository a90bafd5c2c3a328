// Stand-in for the BehComponents Persian message box: the WinForms MessageBox, read and laid out
// right to left.
using System.Windows.Forms;

namespace BehComponents
{
    public enum MessageBoxFarsiButtons
    {
        OK,
        YesNo,
    }

    public enum MessageBoxFarsiIcon
    {
        Error,
        Warning,
    }

    public static class MessageBoxFarsi
    {
        private const MessageBoxOptions RightToLeftOptions = MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;

        public static DialogResult Show(string text)
        {
            return Show(text, "");
        }

        public static DialogResult Show(string text, string caption)
        {
            return MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, RightToLeftOptions);
        }

        public static DialogResult Show(string text, string caption, MessageBoxFarsiButtons buttons, MessageBoxFarsiIcon icon)
        {
            return MessageBox.Show(text, caption,
                buttons == MessageBoxFarsiButtons.YesNo ? MessageBoxButtons.YesNo : MessageBoxButtons.OK,
                icon == MessageBoxFarsiIcon.Warning ? MessageBoxIcon.Warning : MessageBoxIcon.Error,
                MessageBoxDefaultButton.Button1, RightToLeftOptions);
        }
    }
}
