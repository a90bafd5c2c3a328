/*
 * Declares the repository for VisitorAdvBusiness rows. It adds a removal and a listing, both keyed
 * by a visitor Guid.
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
    public interface IVisitorAdvRepository : IRepository<VisitorAdvBusiness>
    {
        /// <summary>
        /// Removal takes a short tryCount and reports through ReturnedSaveFuncInfo.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveByVisitorGuidAsync(Guid visitorGuid, short tryCount, string tranName);

        Task<IEnumerable<VisitorAdvBusiness>> GetAllAsync(Guid visitorGuid, string tranName);
    }
}
