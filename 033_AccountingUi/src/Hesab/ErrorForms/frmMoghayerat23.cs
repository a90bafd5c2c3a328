/*
 * Shows the check 23 rows handed in by the caller, under a fixed two-line title, with access
 * passed on to the shared list base.
 */
using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// لیست اسناد با شماره سند صفر
    /// </summary>
    public class frmMoghayerat23 : frmMoghayeratListBase
    {
        /// <summary>
        /// The title is the code line and the description line joined by CRLF.
        /// </summary>
        public frmMoghayerat23(string contextGuid, List<clsMoghayerat23> list, IMenuAccess access)
            : base(contextGuid, "[مغایرت کد 23]\r\n[لیست اسناد با شماره سند صفر]", list, access)
        {
        }
    }
}
