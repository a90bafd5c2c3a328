using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Tolid;

namespace EntityCache.Core.Repository.Accounting.Tolid
{
    /// <summary>
    /// Store for the cost rows of a production document, read by the document (master) Guid.
    /// </summary>
    public interface ITolidHazineRepository
    {
        Task<List<TolidHazineBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName);
    }
}
