/*
 * Shows a modal dialog for changing the management password held in CLSSystem.GlobalManagerPass.
 * The constructor builds a right-to-left grid of three masked boxes, with an OK and a Cancel
 * button under it. OK_Button_Click checks the current password, then the new password's length,
 * then that both new entries match. Only after all three checks pass does it store the new text
 * and close with OK. Each failed check reports through ShowError and leaves the dialog open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FormCustom.Cache;

namespace FormCustom.ManagementPassword
{
    /// <summary>
    /// تغییر رمز مدیریت: changes the management password (CLSSystem.GlobalManagerPass) after the
    /// current one is typed; the new one is typed twice and has at least 3 characters.
    /// </summary>
    public class FRMSetPass : CacheBaseForm
    {
        private readonly TextBox TXTPas = NewBox();
        private readonly TextBox New1 = NewBox();
        private readonly TextBox New2 = NewBox();

        public FRMSetPass(string contextGuid) : base(contextGuid)
        {
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3, RightToLeft = RightToLeft.Yes };
            table.Controls.Add(NewLabel("رمز فعلی"), 0, 0);
            table.Controls.Add(TXTPas, 1, 0);
            table.Controls.Add(NewLabel("رمز جدید"), 0, 1);
            table.Controls.Add(New1, 1, 1);
            table.Controls.Add(NewLabel("تکرار رمز جدید"), 0, 2);
            table.Controls.Add(New2, 1, 2);
            var ok = new Button { Text = PacketParser.Utilities.GetTranslate("تایید"), Dock = DockStyle.Right };
            // Cancel carries DialogResult.Cancel, so clicking it closes the modal dialog without a
            // handler. OK has no DialogResult and closes only when OK_Button_Click sets one.
            var cancel = new Button { Text = PacketParser.Utilities.GetTranslate("انصراف"), Dock = DockStyle.Left, DialogResult = DialogResult.Cancel };
            ok.Click += OK_Button_Click;
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(table);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            Text = PacketParser.Utilities.GetTranslate("تغییر رمز مدیریت");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 130);
        }

        /// <summary>
        /// All three boxes, current and both new entries, mask what is typed.
        /// </summary>
        private static TextBox NewBox() => new TextBox { UseSystemPasswordChar = true, Dock = DockStyle.Fill };

        private static Label NewLabel(string text) => new Label { Text = PacketParser.Utilities.GetTranslate(text), Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleRight };

        private void OK_Button_Click(object sender, EventArgs e)
        {
            try
            {
                // TextBox.Text is never null. When the stored value is null or not a string, the
                // as-cast gives null and this check fails for any input.
                if (TXTPas.Text != CLSSystem.GlobalManagerPass as string)
                {
                    TXTPas.Text = "";
                    TXTPas.Focus();
                    ShowError("رمز وارد شده صحیح نیست");
                    return;
                }
                // Only the first box is measured here, because the match check below forces the
                // second to be equal. For example, "ab" is rejected here, while "abc" typed twice
                // passes.
                if (New1.Text.Length < 3)
                {
                    New1.Focus();
                    ShowError("کلمه عبور باید حداقل 3 حرف باشد");
                    return;
                }
                if (New1.Text != New2.Text)
                {
                    // Both new boxes are cleared so the user retypes the pair from the start.
                    New1.Text = New2.Text = "";
                    New1.Focus();
                    ShowError("کلمه عبور وارد شده مطابقت ندارد");
                    return;
                }
                // The password changes only after every check has passed. Setting DialogResult to
                // OK then tells the caller of ShowDialog that the change succeeded.
                CLSSystem.GlobalManagerPass = New1.Text;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the dialog does not close by this
                // route.
                Serilog.Log.Error(ex, "");
            }
        }

        private void ShowError(string message)
            => MessageBox.Show(this, PacketParser.Utilities.GetTranslate(message), PacketParser.Utilities.GetTranslate("خطا"),
                MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
    }
}
