using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Report;
using System.Collections;
using System.Threading.Tasks;

namespace AccountingUi.Customers.Customers
{
    /// <summary>
    /// دوره ویزیت اشخاص: each person with a visit period, the last visit and the next one due.
    /// </summary>
    public class frmVisitPriod : ListWindowBase
    {
        public IMenuAccess Access { get; }

        public frmVisitPriod(string contextGuid, IMenuAccess access) : base(contextGuid, "دوره ویزیت اشخاص")
        {
            Access = access;
        }

        protected override async Task<IList> ReadAsync()
            => await CustomerReportBusiness.GetAllCustomerVisitPriodAsync(ContextGuid);
    }
}
