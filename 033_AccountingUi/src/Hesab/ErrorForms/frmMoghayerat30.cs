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

        /// <summary>
        /// Opened without its rows (the data-check manager's list): the window runs the check itself.
        /// </summary>
        public frmMoghayerat30(string contextGuid, IMenuAccess access)
            : this(contextGuid, new List<ViewSanadDetailBusiness>(), access)
        {
            LoadRows(async () => System.Linq.Enumerable.ToList(await ViewSanadDetailBusiness.GetAllSanadOutOfFinancialPeriodAsync(contextGuid) ?? new List<ViewSanadDetailBusiness>()));
        }
    }
}
