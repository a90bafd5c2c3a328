using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// وجود فاکتور یا اسناد انبار بی تاثیر در سند یا کاردکس
    /// </summary>
    public class frmMoghayerat36 : frmMoghayeratListBase
    {
        public frmMoghayerat36(string contextGuid, List<clsMoghayerat36> list, IMenuAccess access = null)
            : base(contextGuid, "[مغایرت کد 36]\r\n[وجود فاکتور یا اسناد انبار بی تاثیر در سند یا کاردکس]", list, access)
        {
        }
    }
}
