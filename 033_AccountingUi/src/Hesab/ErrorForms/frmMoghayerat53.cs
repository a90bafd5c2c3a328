/*
 * Lists DocumentRoundMismatchRecord rows in the shared result grid, read-only, with no batch fix.
 */
using AccountingDal.Access.Interfaces;
using PacketParser.Records;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// مغایرت رند کردن اسناد
    /// </summary>
    public class frmMoghayerat53 : frmMoghayeratListBase
    {
        /// <summary>
        /// The given access object is stored unchanged in Access, even when it is null.
        /// </summary>
        public frmMoghayerat53(string contextGuid, List<DocumentRoundMismatchRecord> list, IMenuAccess access)
            : base(contextGuid, "[مغایرت کد 53]\r\n[مغایرت رند کردن اسناد]", list, access)
        {
        }
    }
}
