using System.Windows.Forms;

namespace AccountingUi.SanadUi
{
    /// <summary>
    /// The voucher dialog the main window opens while the account checks (clsMoghayerat32) report
    /// discrepancies: a new voucher, as UcSanadDlg, with a line above the editor telling the user
    /// that the accounts are not in balance.
    /// </summary>
    public class frmSanadKolNew : UcSanadDlg
    {
        public frmSanadKolNew(string contextGuid) : base(contextGuid)
        {
            Controls.Add(new Label
            {
                Dock = DockStyle.Top,
                Height = 28,
                TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                ForeColor = System.Drawing.Color.DarkRed,
                Text = PacketParser.Utilities.GetTranslate("حسابها مغایرت دارند؛ پیش از صدور سند مغایرت ها را بررسی کنید")
            });
        }
    }
}
