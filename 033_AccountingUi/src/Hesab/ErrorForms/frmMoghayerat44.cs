/*
 * Lists clsMoghayerat44 rows in the shared result grid with no fix action, so the batch-fix button
 * stays hidden.
 */
using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// اسناد پرداختنی غیر موجود بدون عملیات
    /// </summary>
    public class frmMoghayerat44 : frmMoghayeratListBase
    {
        /// <summary>
        /// Access is left null here.
        /// </summary>
        public frmMoghayerat44(string contextGuid, List<clsMoghayerat44> list)
            : base(contextGuid, "[مغایرت کد 44]\r\n[اسناد پرداختنی غیر موجود بدون عملیات]", list, null)
        {
        }
    }
}
