using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using AccountingUi.Hesab.ErrorForms;
using Serilog;
using System;

namespace AccountingUi.Moghayerat
{
    /// <summary>
    /// مغایرت فروش (منوی فروش): the invoices of unknown-account buyers that do not match, as check 31 finds them; the
    /// window reads them itself when it opens.
    /// </summary>
    public class frmOrderMoghayerat : frmMoghayeratListBase
    {
        public frmOrderMoghayerat(string contextGuid, IMenuAccess access)
            : base(contextGuid, "[مغایرت فروش]\r\n[فاکتورهای مغایر مجهول الحساب]", null, access)
        {
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                SetRows(await clsMoghayeratOrder.GetAllAsync(ContextGuid));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
