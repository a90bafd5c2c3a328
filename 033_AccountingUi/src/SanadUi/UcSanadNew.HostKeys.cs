using System.Windows.Forms;

namespace AccountingUi.SanadUi
{
    public partial class UcSanadNew
    {
        /// <summary>
        /// A window that shows this voucher on one of its pages hands its keys on here (the invoice
        /// window sends Enter while its voucher page is shown): they act on the voucher rows as if
        /// typed there.
        /// </summary>
        public void OnKeyDown(object sender, KeyEventArgs e) => DGrid_KeyDown(sender, e);
    }
}
