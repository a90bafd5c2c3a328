/*
 * Lists clsMoghayerat39 rows in the shared result grid and registers a per-row fix, which makes
 * the batch-fix button visible.
 */
using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// مغایرت بین کاردکس سریال کالا و فاکتورهای موجود
    /// </summary>
    public class frmMoghayerat39 : frmMoghayeratListBase
    {
        public frmMoghayerat39(string contextGuid, List<clsMoghayerat39> list)
            : base(contextGuid, "[مغایرت کد 39]\r\n[مغایرت بین کاردکس سریال کالا و فاکتورهای موجود]", list, null)
        {
            // The batch fix calls FixAsync on each row in turn.
            SetFix<clsMoghayerat39>(row => row.FixAsync());
        }
    }
}
