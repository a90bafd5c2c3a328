/*
 * Declares the advertising category repository. It adds a listing of children under one parent
 * Guid for an AdvertiseType, with a nullable status and no cancellation token.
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
    public interface IAdvCategoryRepository : IRepository<AdvCategoryBusiness>
    {
        Task<IEnumerable<AdvCategoryBusiness>> GetAllAsync(Guid parentGuid, AdvertiseType type, bool? status, string tranName);
    }
}
