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

        /// <summary>
        /// Opened without its rows (the data-check manager's list): the window runs the check itself.
        /// </summary>
        public frmMoghayerat31(string contextGuid, IMenuAccess access)
            : this(contextGuid, new List<clsMoghayeratOrder>(), access)
        {
            LoadRows(() => clsMoghayeratOrder.GetAllAsync(contextGuid));
        }
    }
}
