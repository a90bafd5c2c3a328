using System.Windows.Forms;
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Setting.Setting.UserControls
{
    /// <summary>
    /// One document kind of the user window's voucher/stock page (frm12_UserSanadKardexInfo): its name and whether a
    /// document of that kind the user saves affects the accounts (a voucher) and the stock (the kardex).
    /// </summary>
    public class UcSanadAndKardexAffective : UserControl
    {
        private readonly Label lblTitle = new Label { Dock = DockStyle.Top, Height = 24 };
        private readonly CheckBox chkSanad = new CheckBox { Text = Utilities.GetTranslate("اثر در سند حسابداری"), AutoSize = true };
        private readonly CheckBox chkKardex = new CheckBox { Text = Utilities.GetTranslate("اثر در کاردکس کالا"), AutoSize = true };
        private Document _asType;

        public UcSanadAndKardexAffective()
        {
            RightToLeft = RightToLeft.Yes;
            var boxes = new FlowLayoutPanel { Dock = DockStyle.Fill };
            boxes.Controls.AddRange(new Control[] { chkSanad, chkKardex });
            Controls.Add(boxes);
            Controls.Add(lblTitle);
        }

        /// <summary>The document kind; its display name is the title.</summary>
        public Document AsType
        {
            get => _asType;
            set
            {
                _asType = value;
                lblTitle.Text = Utilities.GetTranslate(value.GetDisplay());
            }
        }

        public bool SanadAffective { get => chkSanad.Checked; set => chkSanad.Checked = value; }

        public bool Kardexffective { get => chkKardex.Checked; set => chkKardex.Checked = value; }
    }
}
