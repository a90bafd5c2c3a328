using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using EntityCache.Business.Accounting;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// اسناد با تاریخ خارج از تاریخ دوره مالی
    /// </summary>
    public class frmMoghayerat30 : frmMoghayeratListBase
    {
        public frmMoghayerat30(string contextGuid, List<ViewSanadDetailBusiness> list, IMenuAccess access)
            : base(contextGuid, "[مغایرت کد 30]\r\n[اسناد با تاریخ خارج از تاریخ دوره مالی]", list, access)
        {
        }
    }
}
