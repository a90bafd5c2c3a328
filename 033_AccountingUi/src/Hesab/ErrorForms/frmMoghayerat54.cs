/*
 * Lists clsMoghayerat54 rows in the shared result grid with no fix action and no access object.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Moghayerat.Moghayerat54;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// ویزیتورها
    /// </summary>
    public class frmMoghayerat54 : frmMoghayeratListBase
    {
        /// <summary>
        /// The list is bound as the grid's data source as given.
        /// </summary>
        public frmMoghayerat54(string contextGuid, List<clsMoghayerat54> list)
            : base(contextGuid, "[مغایرت کد 54]\r\n[ویزیتورها]", list, null)
        {
        }
    }
}
