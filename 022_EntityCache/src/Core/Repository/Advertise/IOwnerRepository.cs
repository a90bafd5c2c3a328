/*
 * Declares the owner repository. It adds a search listing, a count, and a name check that also
 * takes a Guid.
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
    public interface IOwnerRepository : IRepository<OwnerBusiness>
    {
        Task<IEnumerable<OwnerBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName);

        /// <summary>
        /// Returns an int and takes only a transaction name, with no filter or token.
        /// </summary>
        Task<int> DeleteCountAsync(string tranName);
        Task<bool> CheckNameAsync(string name, Guid guid, string tranName);
    }
}
