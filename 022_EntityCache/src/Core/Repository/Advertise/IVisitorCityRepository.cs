/*
 * Declares the repository for VisitorCityBusiness rows. It adds a listing and a removal keyed by
 * visitor Guid, and a listing keyed by city Guid.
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
    public interface IVisitorCityRepository : IRepository<VisitorCityBusiness>
    {
        Task<IEnumerable<VisitorCityBusiness>> GetAllAsync(Guid visitorGuid, string tranName);

        /// <summary>
        /// Removal takes a short tryCount and reports through ReturnedSaveFuncInfo.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveByVisitorGuidAsync(Guid visitorGuid, short tryCount, string tranName);

        /// <summary>
        /// Keyed by city Guid rather than visitor Guid.
        /// </summary>
        Task<IEnumerable<VisitorCityBusiness>> GetAllCityAsync(Guid cityGuid, string tranName);
    }
}
