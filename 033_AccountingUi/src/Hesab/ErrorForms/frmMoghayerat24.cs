/*
 * Shows the check 24 rows supplied by the caller, under a fixed two-line title, with the caller's
 * access passed on to the shared list base.
 */
using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// لیست برگه های انبارگردانی بدون فی واحد
    /// </summary>
    public class frmMoghayerat24 : frmMoghayeratListBase
    {
        /// <summary>
        /// Rows are not fetched here, so an empty list shows nothing.
        /// </summary>
        public frmMoghayerat24(string contextGuid, List<clsMoghayerat24> list, IMenuAccess access)
            : base(contextGuid, "[مغایرت کد 24]\r\n[لیست برگه های انبارگردانی بدون فی واحد]", list, access)
        {
        }
    }
}
