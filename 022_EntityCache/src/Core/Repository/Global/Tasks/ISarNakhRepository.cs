/*
 * Combines the Guid-based and no-Guid repository contracts for SarNakhBusiness. It adds a filtered
 * report query and two string-list lookups for states and cities, each taking a cancellation token
 * and a transaction name.
 */
using EntityCache.Business.Global.Tasks;
using EntityCache.Business.Global.Tasks.SarNakh;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Global.Tasks
{
    public interface ISarNakhRepository : IRepository<SarNakhBusiness>, INoGuidRepository<SarNakhBusiness>
    {
        Task<IEnumerable<SarNakhReportBusiness>> GetAllAsync(SarNakhFilter filter, CancellationToken token, string tranName);
        Task<List<string>> GetStateListAsync(CancellationToken token, string tranName);
        Task<List<string>> GetCityListAsync(CancellationToken token, string tranName);

    }
}
