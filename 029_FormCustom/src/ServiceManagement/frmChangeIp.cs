/*
 * A dialog that edits one address. The box starts with the passed address, and OK stores the
 * trimmed text in Ip and closes with DialogResult.OK only when Utilities.ParsIP accepts it;
 * otherwise an error shows and the dialog stays open. Cancel closes through the button's
 * DialogResult and leaves Ip at the value passed in.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FormCustom.Cache;
using PacketParser;
using Serilog;

namespace FormCustom.ServiceManagement
{
    /// <summary>
    /// Asks for the address a service is installed on (UcServiceManager's set-up address): OK accepts
    /// only a valid IP address and gives it in Ip.
    /// </summary>
    public class frmChangeIp : CacheBaseForm
    {
        private readonly TextBox txtIp = new TextBox { Width = 160, TextAlign = HorizontalAlignment.Center };
        private readonly Button btnOk = new Button { Text = "تایید", AutoSize = true };
        private readonly Button btnCancel = new Button { Text = "انصراف", AutoSize = true, DialogResult = DialogResult.Cancel };

        public string Ip { get; private set; }

        public frmChangeIp(string contextGuid, string ip) : base(contextGuid)
        {
            Ip = ip;
            Text = "آدرس نصب سرویس";
            RightToLeft = RightToLeft.Yes;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(260, 80);
            // A null ip shows as an empty box, but Ip itself stays null until OK succeeds.
            txtIp.Text = ip ?? "";
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(8) };
            panel.Controls.Add(new Label { Text = "IP", AutoSize = true, Margin = new Padding(3, 6, 3, 0) });
            panel.Controls.Add(txtIp);
            panel.Controls.Add(btnOk);
            panel.Controls.Add(btnCancel);
            Controls.Add(panel);
            // Enter runs BtnOk_Click, and Escape presses btnCancel.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            btnOk.Click += BtnOk_Click;
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            try
            {
                var ip = txtIp.Text.Trim();
                if (!Utilities.ParsIP(ip))
                {
                    MessageBox.Show(this, "Ip وارد شده نا معتبر است", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    // DialogResult stays unset, so the dialog remains open for another try.
                    return;
                }
                Ip = ip;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // The error is only logged, and the dialog stays open.
                Log.Error(ex, "");
            }
        }
    }
}
