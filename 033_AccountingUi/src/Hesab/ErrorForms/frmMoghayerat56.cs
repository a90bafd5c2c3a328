/*
 * Lists ViewSanadDetailBusiness rows in the shared result grid, read-only, with no fix action.
 */
using AccountingDal.Access.Interfaces;
using EntityCache.Business.Accounting;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// مغایرت تفصیلی چندسطحی
    /// </summary>
    public class frmMoghayerat56 : frmMoghayeratListBase
    {
        /// <summary>
        /// The access object passes straight to the base Access property.
        /// </summary>
        public frmMoghayerat56(string contextGuid, List<ViewSanadDetailBusiness> list, IMenuAccess access)
            : base(contextGuid, "[مغایرت کد 56]\r\n[مغایرت تفصیلی چندسطحی]", list, access)
        {
        }
    }
}
