/*
 * Extends the ISyncRepository contract for GPSBusiness with GetAllNotSentAsync, which takes an int
 * count, and a bulk removal by a Guid sequence that reports through ReturnedSaveFuncInfo.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using System;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository
{
    public interface IGpsRepository : ISyncRepository<GPSBusiness>
    {
        Task<List<GPSBusiness>> GetAllNotSentAsync(int count, CancellationToken token,
           string tranName);

        Task<ReturnedSaveFuncInfo> RemoveAllAsync(IEnumerable<Guid> res, short tryCount, CancellationToken token,
            string tranName);
    }
}
