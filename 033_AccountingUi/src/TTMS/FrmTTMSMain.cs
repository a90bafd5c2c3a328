using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting.TTMS;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.TTMS
{
    /// <summary>
    /// سامانه مودیان (TTMS): the report of the invoices sent to the tax system with their state.
    /// </summary>
    public class FrmTTMSMain : ListWindowBase
    {
        public IMenuAccess Access { get; }

        public FrmTTMSMain(string contextGuid, IMenuAccess access) : base(contextGuid, "سامانه مودیان")
        {
            Access = access;
        }

        protected override async Task<IList> ReadAsync()
            => (await TTMSBusiness.GetAllReportAsync(ContextGuid))?.ToList();
    }
}
