/*
 * Repository contract for HallBusiness records: the IRepository<HallBusiness> members plus two
 * extra reads.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Accounting.Hotel
{
    public interface IHallRepository : IRepository<HallBusiness>
    {
        /// <summary>
        /// Returns a single hall matched by its title rather than by key.
        /// </summary>
        Task<HallBusiness> GetAsync(string title, CancellationToken token, string tranName);
        /// <summary>
        /// Returns the halls that pass the given HallFilter.
        /// </summary>
        Task<IEnumerable<HallBusiness>> GetAllAsync(PacketParser.Filters.Hotel.HallFilter filter, CancellationToken token, string tranName);
    }
}
