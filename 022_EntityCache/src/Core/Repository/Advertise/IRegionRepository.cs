/*
 * Declares the region repository. It adds a listing by city Guid and AdvertiseType with a nullable
 * status, and a removal keyed by type.
 */
using EntityCache.Business.Advertise;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Advertise
{
    public interface IRegionRepository : IRepository<RegionBusiness>
    {
        Task<IEnumerable<RegionBusiness>> GetAllAsync(Guid cityGuid, AdvertiseType type, bool? status, string tranName);
        /// <summary>
        /// Removes by AdvertiseType and takes a short tryCount.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveByTypeAsync(AdvertiseType type, short tryCount, string tranName);
    }
}
