/*
 * Adds one read to the synced cashier-log store; it takes a CashierLogFilter and returns a List,
 * not an IEnumerable, of CashiersLogBusiness.
 */
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Filters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting
{
    public interface ICashiersLogRepository : ISyncRepository<CashiersLogBusiness>
    {
        Task<List<CashiersLogBusiness>> GetAllAsync(CashierLogFilter filter, CancellationToken token, string tranName = "");
    }
}
