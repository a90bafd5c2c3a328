/*
 * Declares lookups for CallingLogDetailBusiness on INoGuidRepository: one record by its uuid
 * string and a list by CallingLogDetailFilter. Each takes a CancellationToken and a tranName.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Crm.Calling;
using PacketParser.Filters.Crm;

namespace EntityCache.Core.Repository.Accounting.Crm
{
    public interface ICallingLogDetailRepository : INoGuidRepository<CallingLogDetailBusiness>
    {
        Task<CallingLogDetailBusiness> GetAsync(string uuid,CancellationToken token,string tranName);
        Task<IEnumerable<CallingLogDetailBusiness>> GetAllAsync(CallingLogDetailFilter filter,CancellationToken token,string tranName);
    }
}
