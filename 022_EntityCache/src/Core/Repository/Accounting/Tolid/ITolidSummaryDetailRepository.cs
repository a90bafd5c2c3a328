using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Tolid.Summary;

namespace EntityCache.Core.Repository.Accounting.Tolid
{
    /// <summary>
    /// Store for the rows of a production summary, read by the summary (master) Guid.
    /// </summary>
    public interface ITolidSummaryDetailRepository
    {
        Task<List<TolidSummaryDetailBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName);
    }
}
