using System.Drawing;
using System.Windows.Forms;

namespace TimeAttendanceUI.Forms.Checkout
{
    /// <summary>
    /// The settlement wizard's first page (FrmCheckoutMain hosts it): it greets and says what the settlement
    /// reckons; no page of the wizard follows it in this program.
    /// </summary>
    public class FrmCheckOutWellcome : FormCustom.BaseForm, ICheckout
    {
        public FrmCheckOutWellcome(string contextGuid, TimeAttendanceDAL.Dal.DALNENORCheckout.Checkout checkout, Font font)
            : base(contextGuid)
        {
            FormBorderStyle = FormBorderStyle.None;
            RightToLeft = RightToLeft.Yes;
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                Font = font ?? Font,
                Text = "[به فرم تسویه حساب خوش آمدید]\r\n\r\n[تسویه حساب، عیدی و پاداش، سنوات و مانده مرخصی قراردادهای شخص را حساب می کند]"
            });
        }

        public void FillCheckout()
        {
        }

        public ICheckout NextPage(bool fillCheckout)
        {
            if (fillCheckout) FillCheckout();
            return null;
        }

        bool ICheckout.TopLevel
        {
            get => TopLevel;
            set => TopLevel = value;
        }

        void ICheckout.Show(IWin32Window owner) => Show(owner);
    }
}
