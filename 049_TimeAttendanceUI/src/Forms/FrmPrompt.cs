/*
 * Builds a small modal input form at runtime, shows it over the owner and returns what the user
 * typed. The form is a frmTest, so the context GUID reaches CacheBaseForm. The label, text box and
 * confirm button sit at fixed pixel positions.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TimeAttendanceUI.Forms
{
    public static class FrmPrompt
    {
        public async static Task<string> ShowDialogAsync(IWin32Window owner, string contextGuid, string text, string caption)
        {
            var prompt = new frmTest(contextGuid)
            {
                Width = 500,
                Height = 150,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                Text = caption,
                StartPosition = FormStartPosition.CenterParent
            };
            Label textLabel = new Label() { RightToLeft = RightToLeft.Yes, Left = 350, Top = 20, Text = text };
            TextBox textBox = new TextBox()
            {
                RightToLeft = RightToLeft.Yes,
                Left = 50,
                Top = 40,
                Width = 400
            };
            Button confirmation = new Button() { Text = "ثبت", Left = 350, Width = 100, Top = 80, DialogResult = DialogResult.OK };
            confirmation.Click += (sender, e) => { prompt.Close(); };
            prompt.Controls.Add(textBox);
            prompt.Controls.Add(confirmation);
            prompt.Controls.Add(textLabel);
            prompt.AcceptButton = confirmation;

            // Only an OK result, from the confirm button or from Enter through AcceptButton,
            // returns the typed text; any other dialog result returns an empty string.
            return await prompt.ShowAsync(owner) == DialogResult.OK ? textBox.Text : "";
        }
        public class frmTest : FormCustom.Cache.CacheBaseForm
        {
            public frmTest(string contextGuid) : base(contextGuid, false)
            {
            }
        }
    }
}
