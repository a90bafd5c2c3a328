using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// عدم تطابق وضعیت پایان سطر کاردکس چک با وضعیت شروع سطر بعد
    /// </summary>
    public class frmMoghayerat28 : frmMoghayeratListBase
    {
        public frmMoghayerat28(string contextGuid, List<clsMoghayerat28> list, IMenuAccess access)
            : base(contextGuid, "[مغایرت کد 28]\r\n[عدم تطابق وضعیت پایان سطر کاردکس چک با وضعیت شروع سطر بعد]", list, access)
        {
        }

        /// <summary>
        /// Opened without its rows (the data-check manager's list): the window runs the check itself.
        /// </summary>
        public frmMoghayerat28(string contextGuid, IMenuAccess access)
            : this(contextGuid, new List<clsMoghayerat28>(), access)
        {
            LoadRows(() => clsMoghayerat28.GetAllAsync(contextGuid));
        }
    }
}
