using System;
using System.Windows.Forms;
using EntityCache.Business.Global;
using FormCustom;
using PacketParser.BusinessLayer.Models.Cheque;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Assistance
{
    /// <summary>
    /// Reads a cheque's QR code: the text a QR scanner types (or the user pastes) is parsed by
    /// ChequeQrParserBusiness; with a result the window closes with OK and Model holds the cheque
    /// number, Sayadi number, branch, national code and bank. (No camera capture: the scanner is
    /// the keyboard.) Written from its caller (frmCheque).
    /// </summary>
    public class frmQrScan : AccountingBaseForm
    {
        private readonly TextBox _txtQr = new() { Dock = DockStyle.Fill, Multiline = true };

        public ChequeQrDetect Model { get; private set; }

        public frmQrScan(string contextGuid) : base(contextGuid)
        {
            Text = Utilities.GetTranslate("اسکن QR چک");
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(460, 180);
            var ok = new Button { Text = Utilities.GetTranslate("تایید"), Dock = DockStyle.Right, Width = 100 };
            var cancel = new Button { Text = Utilities.GetTranslate("انصراف"), Dock = DockStyle.Left, Width = 100, DialogResult = DialogResult.Cancel };
            ok.Click += Ok_Click;
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 34 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(_txtQr);
            Controls.Add(new Label { Text = Utilities.GetTranslate("کد QR چک را اسکن کنید :"), Dock = DockStyle.Top, Height = 22 });
            Controls.Add(buttons);
            CancelButton = cancel;
        }

        private async void Ok_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(_txtQr.Text)) return;
                var parser = new ChequeQrParserBusiness(ContextGuid, _txtQr.Text.Trim());
                await parser.CalculateAsync();
                Model = parser.Model;
                if (Model == null)
                {
                    MessageBox.Show(this, Utilities.GetTranslate("کد QR چک قابل شناسایی نیست"));
                    return;
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
