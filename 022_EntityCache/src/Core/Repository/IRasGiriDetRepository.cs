/*
 * Declares the contract for RasGiriDet rows, which are read and removed in bulk by their master
 * guid.
 */
using EntityCache.Business;
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    public interface IRasGiriDetRepository : IRepository<RasGiriDetBusiness>, INoGuidRepository<RasGiriDetBusiness>, IDisposable
    {
        /// <summary>
        /// Reads every row for one master guid.
        /// </summary>
        Task<IEnumerable<RasGiriDetBusiness>> GetAllByMasterGuidAsync(Guid masterGuid, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// Removes all rows for one master guid. tryCount defaults to 0, like the other save-style
        /// calls.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveAllByMasterGuidAsync(Guid masterGuid, short tryCount = 0, CancellationToken token = default, string tranName = "");
    }
}
