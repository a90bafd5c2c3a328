/*
 * Declares the advertise repository. It adds to IRepository a listing of advertisements for one
 * group Guid, with a nullable status.
 */
using EntityCache.Business.Advertise;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Advertise
{
    public interface IAdvertiseRepository : IRepository<AdvertiseBusiness>
    {
        Task<IEnumerable<AdvertiseBusiness>> GetAllAsync(Guid groupGuid, bool? status, string tranName);
    }
}
