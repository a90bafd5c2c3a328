/*
 * Async lookups for DepEnteghalBusiness records on top of the generic bases: by number, by Guid, a
 * last id, a count under a master Guid, and a filtered report list.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Filters;

namespace EntityCache.Core.Repository.Accounting
{
    public interface IDepEnteghalRepository : IRepository<DepEnteghalBusiness>, INoGuidRepository<DepEnteghalBusiness>
    {
        Task<DepEnteghalBusiness> GetAsync(int no, CancellationToken token, string tranName);
        Task<int> SelectLastIdGAsync(CancellationToken token, string tranName);
        Task<int> CountQtByMasterGuidAsync(Guid masterGuid, CancellationToken token, string tranName);
        Task<IEnumerable<DepEnteghalReportBusiness>> GetAllAsync(DepEnteghalFilter filter, CancellationToken token, string tranName);
        /// <summary>
        /// Returns a full DepEnteghalBusiness for one Guid, whereas the filtered overload above
        /// yields DepEnteghalReportBusiness rows.
        /// </summary>
        Task<DepEnteghalBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName);
    }
}
