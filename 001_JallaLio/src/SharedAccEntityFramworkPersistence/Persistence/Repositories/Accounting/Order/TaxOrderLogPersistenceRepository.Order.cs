using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.OrderDepot;
using PacketParser.Filters;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Order
{
    internal partial class TaxOrderLogPersistenceRepository
    {
        /// <summary>The tax-office log of one invoice, oldest first (null when it has none).</summary>
        public Task<IEnumerable<TaxOrderLogBusiness>> GetAllAsync(Guid orderGuid, CancellationToken token, string tranName) =>
            GetAllAsync(new TaxOrderLogFilter { OrderGuid = orderGuid }, token, tranName);

        /// <summary>The invoice's latest log row by InsertDate, the one that tells its current tax state.</summary>
        public async Task<TaxOrderLogBusiness> GetLastAsync(Guid orderGuid, CancellationToken token, string tranName) =>
            (await GetAllAsync(orderGuid, token, tranName).ConfigureAwait(false))?.LastOrDefault();
    }
}
