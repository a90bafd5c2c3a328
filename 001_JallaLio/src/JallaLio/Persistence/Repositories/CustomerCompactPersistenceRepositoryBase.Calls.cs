using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Filters;
using JallaLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// ICustomerCompactRepository's members in the order EntityCache calls them, handed to the pieces of this
    /// class that hold the queries (the code and guid lookups of CustomerCompactPersistenceRepositoryBase.GetByCode.cs and .GetByGuid.cs, the filtered list of .GetAllByFields.cs).
    /// </summary>
    public partial class CustomerCompactPersistenceRepositoryBase
    {
        public Task<CusCompactBusiness> GetAsync(long code, List<Guid> lstMoeinGuids, CancellationToken token, string tranName)
            => GetAsync(tranName, code, lstMoeinGuids, token);

        public Task<CusCompactBusiness> GetAsync(Guid guid, List<Guid> lstMoeinGuids, CancellationToken token, string tranName)
            => GetAsync(lstMoeinGuids, guid, tranName, token);

        // The database holds no cache of its own, so there is nothing to reset here; the cache layer resets its copy.
        public void ResetCache(CancellationToken token, string tranName) { }

        // A customer's balance and instalment sum are read from its Tafsil rows (the Tafsil repository keeps
        // them), so nothing is stored on the customer row itself.
        public Task UpdateAccountAsync(Guid guid, decimal account, CancellationToken token, string tranName) => Task.CompletedTask;

        public Task UpdateSumAghsatAsync(Guid guid, decimal account, CancellationToken token, string tranName) => Task.CompletedTask;

        /// <summary>
        /// Compact customers by the list filter: status and ledgers (moein) in the query, then group,
        /// debtor/creditor balance, a search text over code, name and family and a row limit; each unset
        /// part is skipped.
        /// </summary>
        public virtual async Task<IEnumerable<CusCompactBusiness>> GetAllAsync(CustomerCompactFilter filter, CancellationToken token, string tranName)
        {
            filter ??= new CustomerCompactFilter();
            IEnumerable<CusCompactBusiness> list = await GetAllAsync(tranName, filter.Status, null, null, 0, null,
                filter.MoeinGuidList, null, token).ConfigureAwait(false);
            if (list == null)
                return null;
            if (filter.GroupGuid.HasValue)
                list = list.Where(q => q.GroupGuid == filter.GroupGuid.Value);
            if (filter.Debit && !filter.Credit)
                list = list.Where(q => q.Account < 0);
            else if (filter.Credit && !filter.Debit)
                list = list.Where(q => q.Account > 0);
            if (!string.IsNullOrWhiteSpace(filter.SearchString))
            {
                var text = filter.SearchString.Trim();
                list = list.Where(q => q.Code.ToString() == text || (q.Name ?? "").Contains(text) || (q.Family ?? "").Contains(text));
            }
            if (filter.TakeCount.HasValue)
                list = list.Take(filter.TakeCount.Value);
            return list.ToList();
        }
    }
}
