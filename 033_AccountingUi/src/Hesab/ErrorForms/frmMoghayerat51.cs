/*
 * Lists KardexAndAccountConflictRecord rows in the shared result grid, read-only, with the
 * batch-fix button hidden.
 */
using AccountingDal.Access.Interfaces;
using PacketParser.Records.Kardex;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// مغایرت بین دفتر کالا و کاردکس
    /// </summary>
    public class frmMoghayerat51 : frmMoghayeratListBase
    {
        /// <summary>
        /// Passes null access, so Access stays null.
        /// </summary>
        public frmMoghayerat51(string contextGuid, List<KardexAndAccountConflictRecord> list)
            : base(contextGuid, "[مغایرت کد 51]\r\n[مغایرت بین دفتر کالا و کاردکس]", list, null)
        {
        }
    }
}
