using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// مغایرت بین تاریخ تخفیف کالا و تاریخ دوره مالی
    /// </summary>
    public class frmMoghayerat58 : frmMoghayeratListBase
    {
        public frmMoghayerat58(string contextGuid, List<ProductMicroBusiness> list, IMenuAccess access)
            : base(contextGuid, "[مغایرت کد 58]\r\n[مغایرت بین تاریخ تخفیف کالا و تاریخ دوره مالی]", list, access)
        {
        }
    }
}
