/*
 * Repository contract for RoomFacilitiesBusiness items that have no Guid key, with per-room read
 * and delete operations.
 */
using PacketParser.BusinessLayer;
using EntityCache.Business.Accounting.Hotel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting.Hotel
{
    public interface IRoomFacilitiesRepository : INoGuidRepository<RoomFacilitiesBusiness>
    {
        /// <summary>
        /// حزف همه تجهیزات اتاع
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid roomGuid, string tranName);

        /// <summary>
        /// Reads every facility entry that belongs to the given room Guid.
        /// </summary>
        Task<IEnumerable<RoomFacilitiesBusiness>> GetAllAsync(Guid roomGuid, string tranName);
    }
}
