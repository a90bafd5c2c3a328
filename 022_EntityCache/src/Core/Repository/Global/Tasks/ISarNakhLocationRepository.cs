/*
 * Defines the data contract for location rows that belong to a SarNakhBusiness master. It removes
 * every row under a master Guid and loads rows for a master.
 */
using EntityCache.Business.Global.Tasks;
using PacketParser.BusinessLayer;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Global.Tasks
{
    public interface ISarNakhLocationRepository : INoGuidRepository<SarNakhLocationBusiness>
    {
        Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid masterGuid, CancellationToken token, string tranName);
        /// <summary>
        /// The returned Task carries no value, so no rows come back through it.
        /// </summary>
        Task GetAllAsync(SarNakhBusiness master, CancellationToken token, string tranName);
    }
}
