using System.Windows.Forms;
using AccountingUi.UC;
using FormCustom.Cache;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// The page the main window adds to the checks' window (frmParentAggregator) when the
    /// accounts' check found nothing wrong.
    /// </summary>
    public class FrmSucess : CacheBaseForm
    {
        public FrmSucess(string contextGuid) : base(contextGuid)
        {
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                Font = new System.Drawing.Font(Font.FontFamily, 12f),
                Text = PacketParser.Utilities.GetTranslate("حساب ها بررسی شد و مغایرتی یافت نشد.")
            });
            ListFormParts.SetLook(this, "نتیجه بررسی حساب ها", 480, 240);
        }
    }
}
