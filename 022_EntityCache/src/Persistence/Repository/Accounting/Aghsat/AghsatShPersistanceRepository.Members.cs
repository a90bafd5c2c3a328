/*
 * Reads AghsatSh instalment rows: the next ID2, a lookup by ID2, and a filtered list. Each method
 * throws ObjectDisposedException after disposal and maps rows into business objects with
 * MapFromDatabase under ContextGuid. In the list method, the account, payment and date conditions
 * are built into the SQLite query, while the state, tafsil-group and description conditions run in
 * memory after loading.
 */
using EntityCache.Business.Accounting.Aghsat;
using PacketParser.Entities;
using PacketParser.Filters.Khazane;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AghsatSh = EntityCache.Entities.Accounting.Aghsat.AghsatSh;
using Tafsil = EntityCache.Entities.Accounting.Tafsil;

namespace EntityCache.Persistence.Repository.Accounting.Aghsat
{
    /// <summary>
    /// Members of the newer IAghsatShRepository contract, over the same AghsatSh table.
    /// </summary>
    public partial class AghsatShPersistanceRepository
    {
        /// <summary>
        /// The highest stored ID2 plus one (1 for an empty table).
        /// </summary>
        public async Task<int> NextId2Async(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // Only the row with the largest ID2 is fetched. An empty table gives 0 + 1 = 1; a top
            // ID2 of 7 gives 8.
            return ((await AsyncConnection.Table<AghsatSh>().OrderByDescending(x => x.ID2).Take(1).FirstOrDefaultAsync())?.ID2 ?? 0) + 1;
        }

        public async Task<AghsatShBusiness> GetAsync(int id2, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var row = await AsyncConnection.Table<AghsatSh>().FirstOrDefaultAsync(x => x.ID2 == id2);
            // A missing ID2 yields null without calling the mapper.
            return row == null ? null : await MapFromDatabase.MapAsync(ContextGuid, row, null, tranName, token);
        }

        /// <summary>
        /// Instalments narrowed by account, the account's tafsil group, payment, due-date range,
        /// state (paid: has a payment, not paid: none, removed: Status false) and a description part.
        /// </summary>
        public async Task<IEnumerable<AghsatShBusiness>> GetAllAsync(AghsatShFilter filter, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // A null filter is replaced by a new one, so each unset part below is skipped.
            filter ??= new AghsatShFilter();
            var query = AsyncConnection.Table<AghsatSh>();
            if (filter.TafsilGuid.HasValue)
            {
                var tafsilGuid = filter.TafsilGuid.Value;
                query = query.Where(x => x.TafsilGuid == tafsilGuid);
            }
            if (filter.PardakhtGuid.HasValue)
            {
                var pardakhtGuid = filter.PardakhtGuid.Value;
                query = query.Where(x => x.PardakhtGuid == pardakhtGuid);
            }
            if (filter.DateFrom.HasValue)
            {
                var d1 = filter.DateFrom.Value;
                query = query.Where(x => x.DateSarResid >= d1);
            }
            if (filter.DateTo.HasValue)
            {
                var d2 = filter.DateTo.Value;
                query = query.Where(x => x.DateSarResid <= d2);
            }
            IEnumerable<AghsatSh> rows = await query.ToListAsync();
            // Paid means active with a linked payment, not paid means active without one, and
            // removed means Status false. Any other Status value leaves the state unfiltered.
            switch (filter.Status)
            {
                case EnAghsatShStatus.Payed:
                    rows = rows.Where(q => q.Status && q.PardakhtGuid != null);
                    break;
                case EnAghsatShStatus.NotPayed:
                    rows = rows.Where(q => q.Status && q.PardakhtGuid == null);
                    break;
                case EnAghsatShStatus.Removed:
                    rows = rows.Where(q => !q.Status);
                    break;
            }
            if (filter.GroupGuid.HasValue)
            {
                var groupGuid = filter.GroupGuid.Value;
                // Accounts of the tafsil group are read in a separate query and held in a HashSet
                // for the per-row check. An empty group leaves no rows.
                var inGroup = new HashSet<Guid>((await AsyncConnection.Table<Tafsil>().Where(x => x.TafsilGroupGuid == groupGuid).ToListAsync()).Select(q => q.Guid));
                rows = rows.Where(q => inGroup.Contains(q.TafsilGuid));
            }
            if (!string.IsNullOrWhiteSpace(filter.SearchString))
                rows = rows.Where(q => (q.Description ?? "").Contains(filter.SearchString.Trim()));
            // Sorted by due date, then by ID2, for a fixed order within a day.
            return await MapFromDatabase.MapListAsync(ContextGuid, rows.OrderBy(q => q.DateSarResid).ThenBy(q => q.ID2), null, tranName, token);
        }
    }
}
