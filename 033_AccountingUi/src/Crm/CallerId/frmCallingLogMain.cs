using AccountingUi.UC;
using EntityCache.Business.Crm;
using PacketParser.Filters.Crm;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.Crm.CallerId
{
    /// <summary>
    /// گزارش تماس‌ها: the calls that the given filter selects, as the calling-log report returns them.
    /// </summary>
    public class frmCallingLogMain : ListWindowBase
    {
        public CallingLogFilter Filter { get; }

        public frmCallingLogMain(string contextGuid, CallingLogFilter filter) : base(contextGuid, "گزارش تماس ها")
        {
            Filter = filter ?? new CallingLogFilter();
        }

        protected override async Task<IList> ReadAsync()
            => (await CallingLogBusiness.GetAllAsync(ContextGuid, Filter))?.ToList();
    }
}
