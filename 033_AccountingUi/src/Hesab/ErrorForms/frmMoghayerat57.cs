/*
 * Lists clsMoghayerat57 rows in the shared result grid with no fix action, so the batch-fix button
 * stays hidden.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Moghayerat.Moghayerat57;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// مغایرت بین اسناد حسابداری و گردش اشخاص
    /// </summary>
    public class frmMoghayerat57 : frmMoghayeratListBase
    {
        /// <summary>
        /// Null access is passed, so Access stays null.
        /// </summary>
        public frmMoghayerat57(string contextGuid, List<clsMoghayerat57> list)
            : base(contextGuid, "[مغایرت کد 57]\r\n[مغایرت بین اسناد حسابداری و گردش اشخاص]", list, null)
        {
        }
    }
}
