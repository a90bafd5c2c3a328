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
    }
}
