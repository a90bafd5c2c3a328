using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// فاکتورهایی که طرف حساب بدهکار با طرف حساب بستانکار یکسان است
    /// </summary>
    public class frmMoghayerat31 : frmMoghayeratListBase
    {
        public frmMoghayerat31(string contextGuid, List<clsMoghayeratOrder> list, IMenuAccess access)
            : base(contextGuid, "[مغایرت کد 31]\r\n[فاکتورهایی که طرف حساب بدهکار با طرف حساب بستانکار یکسان است]", list, access)
        {
        }
    }
}
