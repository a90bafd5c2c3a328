/*
 * Extends the ICompactRepository contract for CusCompactBusiness with lookups by code or by Guid
 * that also take a list of Moein Guids. It adds filtered listings, a count per title Guid and two
 * decimal updates keyed by customer Guid. Get is the blocking twin of the Guid overload of
 * GetAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using EntityCache.Business;
using EntityCache.Filters;

namespace EntityCache.Core.Repository
{
    public interface ICustomerCompactRepository : ICompactRepository<CusCompactBusiness>
    {
        Task<CusCompactBusiness> GetAsync(long code, List<Guid> lstMoeinGuids, CancellationToken token, string tranName);
        Task<int> CountWithThisTitleAsync(Guid titleGuid, CancellationToken token, string tranName);
        /// <summary>
        /// ResetCache is synchronous and returns nothing, so callers cannot await it.
        /// </summary>
        void ResetCache(CancellationToken token, string tranName);
        Task UpdateAccountAsync(Guid guid, decimal account, CancellationToken token, string tranName);
        /// <summary>
        /// The decimal parameter is named account here too, as in UpdateAccountAsync.
        /// </summary>
        Task UpdateSumAghsatAsync(Guid guid, decimal account, CancellationToken token, string tranName);
        Task<IEnumerable<CusCompactBusiness>> GetAllAsync(CustomerCompactFilter filter, CancellationToken token, string tranName);
        Task<List<CusCompactBusiness>> GetAllAsync(List<Guid> lstMoeinGuids, bool? status, CancellationToken token, string tranName);
        Task<CusCompactBusiness> GetAsync(Guid guid, List<Guid> lstMoeinGuids, CancellationToken token, string tranName);
        CusCompactBusiness Get(Guid guid, List<Guid> lstMoeinGuids, CancellationToken token, string tranName);
        Task<IEnumerable<CusCompactBusiness>> GetAllForSendToServerSniftsAsync(CancellationToken token, string tranName);
    }
}
