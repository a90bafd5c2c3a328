/*
 * Declares the wage repository. It adds a filtered listing, a duplicate check and a lookup by
 * server Guid.
 */
using EntityCache.Business.Global;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Khazane;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Global
{
    public interface IWageRepository : IRepository<WageBusiness>
    {
        Task<IEnumerable<WageBusiness>> GetAllAsync(WageFilter filter, CancellationToken token, string tranName);
        /// <summary>
        /// Returns a result carrying a List of WageBusiness. The check is keyed by master, transfer
        /// type, a minimum and maximum decimal price, calculation method and a Guid.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<List<WageBusiness>>> IsDuplicateCodeAsync(EnKhazaneMaster master, EnWageType typeEnteghal, decimal minPrice, decimal maxPrice, Guid guid, EnWageCalculationMethod calcMethod, CancellationToken token, string tranName);


        /// <summary>
        /// Looks up by a server Guid rather than the local key.
        /// </summary>
        Task<WageBusiness> GetByServerGuidAsync(Guid serverGuid, CancellationToken token, string tranName);
    }
}
