/*
 * Shows the check 35 rows handed in by the caller and registers a per-row action built from each
 * row's own FixAsync.
 */
using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// وجود سند متصل به برگه حذف شده
    /// </summary>
    public class frmMoghayerat35 : frmMoghayeratListBase
    {
        /// <summary>
        /// No access is taken, so null goes to the base.
        /// </summary>
        public frmMoghayerat35(string contextGuid, List<clsMoghayerat35> list)
            : base(contextGuid, "[مغایرت کد 35]\r\n[وجود سند متصل به برگه حذف شده]", list, null)
        {
            // The lambda calls FixAsync on whichever row it receives.
            SetFix<clsMoghayerat35>(row => row.FixAsync());
        }
    }
}
