using System.Drawing;
using System.Windows.Forms;

namespace FormCustom.Assistance
{
    /// <summary>
    /// A small modal box that asks for one line of text (the calendar desktop's note).
    /// </summary>
    public static class InputBoxCSharp
    {
        /// <summary>
        /// Shows the prompt with input as the starting text; on OK input takes the typed text, on
        /// Cancel it stays as it was.
        /// </summary>
        public static DialogResult ShowInputDialog(ref string input, string prompt)
        {
            using (var frm = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = FormStartPosition.CenterParent,
                ClientSize = new Size(360, 110),
                MinimizeBox = false,
                MaximizeBox = false,
                ShowInTaskbar = false,
                RightToLeft = RightToLeft.Yes,
                RightToLeftLayout = true,
                Text = prompt
            })
            {
                var lbl = new Label { Text = prompt, AutoSize = true, Location = new Point(10, 10) };
                var txt = new TextBox { Text = input ?? "", Location = new Point(10, 35), Size = new Size(340, 23) };
                var ok = new Button { Text = "تایید", DialogResult = DialogResult.OK, Location = new Point(10, 72), Size = new Size(80, 28) };
                var cancel = new Button { Text = "انصراف", DialogResult = DialogResult.Cancel, Location = new Point(100, 72), Size = new Size(80, 28) };
                frm.Controls.AddRange(new Control[] { lbl, txt, ok, cancel });
                frm.AcceptButton = ok;
                frm.CancelButton = cancel;

                var result = frm.ShowDialog();
                if (result == DialogResult.OK) input = txt.Text;
                return result;
            }
        }
    }
}
