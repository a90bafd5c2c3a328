/*
 * Lists OrderReportBusiness rows in the shared result grid, read-only and with no fix action.
 */
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// صدور فاکتور با معین حساب های انتظامی
    /// </summary>
    public class frmMoghayerat50 : frmMoghayeratListBase
    {
        /// <summary>
        /// The caller's access object is kept in Access, and the first title line becomes the
        /// window caption.
        /// </summary>
        public frmMoghayerat50(string contextGuid, List<OrderReportBusiness> list, IMenuAccess access)
            : base(contextGuid, "[مغایرت کد 50]\r\n[صدور فاکتور با معین حساب های انتظامی]", list, access)
        {
        }
    }
}
