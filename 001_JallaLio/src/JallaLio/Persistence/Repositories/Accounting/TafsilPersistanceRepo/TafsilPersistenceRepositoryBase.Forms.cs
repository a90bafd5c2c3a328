using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    /// <summary>
    /// The forms of ITafsilRepository that EntityCache calls: tryCount is taken and not used, as
    /// the saves of this layer do not retry.
    /// </summary>
    public abstract partial class TafsilPersistenceRepositoryBase
    {
        public Task<ReturnedSaveFuncInfo> UpdateAccountAsync(Guid guid, decimal accountChange, short tryCount, CancellationToken token, string tranName) =>
            UpdateAccountAsync(guid, accountChange, token, tranName);

        public Task<ReturnedSaveFuncInfo> UpdateSumAghsatAsync(Guid guid, decimal accountChange, short tryCount, CancellationToken token, string tranName) =>
            UpdateSumAghsatAsync(guid, accountChange, token, tranName);

        public Task<ReturnedSaveFuncInfo> SaveAsync(TafsilBusiness tafsil, bool updateAccount, short tryCount, CancellationToken token, string tranName) =>
            SaveAsync(tafsil, updateAccount, token, tranName);

        /// <summary>
        /// The filter alone chooses the accounts; every system reads the same Tafsil table.
        /// </summary>
        public Task<IEnumerable<TafsilBusiness>> GetAllAsync(EnSystem system, TafsilFilter filter, CancellationToken token, string tranName) =>
            GetAllAsync(filter, token, tranName);

        /// <summary>
        /// Sum of the balances of every account of the given type, active or not.
        /// </summary>
        public async Task<decimal> TotalAccountAsync(HesabType type, CancellationToken token, string tranName)
        {
            var list = await GetAllAsync(new TafsilFilter { HesabType = type, Status = null }, token, tranName).ConfigureAwait(false);
            return list?.Sum(q => q.Account) ?? 0;
        }
    }
}
