/*
 * Declares the city repository. It adds listings by state, a lookup by name, a name check and a
 * bulk update keyed by AdvertiseType.
 */
using EntityCache.Business.Advertise;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Advertise
{
    public interface ICityRepository : IRepository<CityBusiness>
    {
        Task<IEnumerable<CityBusiness>> GetAllAsync(Guid stateGuid, bool? status, string tranName);

        /// <summary>
        /// In this overload the cancellation token sits between the state Guid and the status, so
        /// the argument order differs from the first overload.
        /// </summary>
        Task<IEnumerable<CityBusiness>> GetAllAsync(string search,Guid stateGuid, CancellationToken token, bool? status, string tranName);

        Task<CityBusiness> GetAsync(string Name, string tranName);

        /// <summary>
        /// Returns a plain Task with no value and takes a short tryCount.
        /// </summary>
        Task UpdateAllCityChecked(AdvertiseType type, short tryCount, string tranName);
        Task<bool> CheckNameAsync(string name, Guid guid, string tranName);
    }
}
