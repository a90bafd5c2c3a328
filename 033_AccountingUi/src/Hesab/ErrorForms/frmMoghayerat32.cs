using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// اسنادی که در گردش لحاظ نشده
    /// </summary>
    public class frmMoghayerat32 : frmMoghayeratListBase
    {
        public frmMoghayerat32(string contextGuid, List<clsMoghayerat32> list)
            : base(contextGuid, "[مغایرت کد 32]\r\n[اسنادی که در گردش لحاظ نشده]", list, null)
        {
            SetFix<clsMoghayerat32>(row => row.RemoveAsync(contextGuid));
        }

        /// <summary>
        /// Opened without its rows (the data-check manager's list): the window runs the check itself.
        /// </summary>
        public frmMoghayerat32(string contextGuid, IMenuAccess access)
            : this(contextGuid, new List<clsMoghayerat32>())
        {
            Access = access;
            LoadRows(() => clsMoghayerat32.GetAllAsync(contextGuid));
        }
    }
}
