using EntityCache.Business.Accounting.Coding;
using EntityCache.Entities.Accounting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    partial class TafsilPersistanceRepository
    {
        /// <summary>
        /// Compact rows of the Tafsil table (all statuses when status is null); null when none
        /// match, as the server repository returns. The SQLite table has no IsSpecial column.
        /// </summary>
        public async Task<IEnumerable<TafsilMicroBusiness>> GetAllMicroAsync(bool? status, string tranName, CancellationToken token)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var query = AsyncConnection.Table<Tafsil>();
            if (status.HasValue)
                query = query.Where(x => x.Status == status.Value);
            var rows = await query.ToListAsync();
            token.ThrowIfCancellationRequested();
            if (rows.Count == 0)
                return null;
            return rows.Select(q => new TafsilMicroBusiness(ContextGuid)
            {
                Guid = q.Guid,
                HType = q.HType,
                TafsilGroupGuid = q.TafsilGroupGuid,
            }).ToList();
        }
    }
}
