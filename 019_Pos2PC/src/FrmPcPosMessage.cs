/*
 * Shows a fixed-size, right-to-left dialog centred on its parent that reports one message, with
 * the title and the text colour chosen by the error flag.
 */
using System.Drawing;
using System.Windows.Forms;
using FormCustom.Cache;

namespace Pos2PC
{
    /// <summary>
    /// The card reader's answer to the user: the message, red on an error, green on success; Enter or Escape closes it.
    /// </summary>
    public class FrmPcPosMessage : CacheBaseForm
    {
        public FrmPcPosMessage(string contextGuid, string message, bool error) : base(contextGuid)
        {
            Text = error ? "خطا در تراکنش" : "پیغام سیستم";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(420, 140);
            // A null message shows as blank text rather than failing.
            var label = new Label
            {
                Dock = DockStyle.Fill,
                Text = message ?? "",
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Bold),
                ForeColor = error ? Color.DarkRed : Color.DarkGreen,
            };
            var ok = new Button { Text = "تایید", Dock = DockStyle.Bottom, Height = 34, DialogResult = DialogResult.OK };
            Controls.Add(label);
            Controls.Add(ok);
            // The one button serves as both accept and cancel button and returns OK, so Enter,
            // Escape and a click all close the dialog the same way.
            AcceptButton = ok;
            CancelButton = ok;
        }
    }
}
