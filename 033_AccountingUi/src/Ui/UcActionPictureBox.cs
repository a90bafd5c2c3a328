using System.Drawing;
using System.Windows.Forms;

namespace FormCustom.UC
{
    /// <summary>
    /// The picture-and-caption action buttons of the accounting screens (add, edit, delete, print
    /// ...): a UcButtons (enable/disable/hover images and colours, OnClick, PerformClick) that the
    /// screens give its caption and font through Init, switch off through Disable, and label with
    /// the hot key in ShortcutKey.
    /// </summary>
    public class UcActionPictureBox : UcButtons
    {
        /// <summary>The key that runs this action on its screen.</summary>
        public Keys ShortcutKey { get; set; }

        /// <summary>True while the action cannot be used (the reverse of Enabled).</summary>
        public bool Disable
        {
            get => !Enabled;
            set => Enabled = !value;
        }

        /// <summary>Sets the caption and, when given, its font.</summary>
        public void Init(string text, Font font)
        {
            DisplayText = text;
            if (font != null)
                TitleFont = font;
        }
    }
}
