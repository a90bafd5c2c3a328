using EntityCache.Business.Accounting.Note;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting.Note
{
    /// <summary>
    /// Members of the newer INoteRepository contract over the Note table: group counts and filtered
    /// lists (the send state of each note comes from PersistenceSyncRepository).
    /// </summary>
    public partial class NotePersistenceRepository
    {
        public Task<int> CountNumbersInGroupAsync(Guid groupGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return AsyncConnection.Table<Entities.Accounting.Note.Note>().Where(x => x.GroupGuid == groupGuid).CountAsync();
        }

        /// <summary>
        /// The notes of one group; a null status returns every state.
        /// </summary>
        public async Task<IEnumerable<NoteBusiness>> GetAllAsync(Guid groupGuid, NoteStatus? status, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var rows = await AsyncConnection.Table<Entities.Accounting.Note.Note>().Where(x => x.GroupGuid == groupGuid).ToListAsync();
            if (status.HasValue)
                rows = rows.Where(x => x.Status == status.Value).ToList();
            return await MapFromDatabase.MapListAsync(ContextGuid, rows, null, tranName, token);
        }

        /// <summary>
        /// Notes by the list filter: due-date range, cashier, priority, state, groups and a search
        /// text over title and text; each unset part is skipped.
        /// </summary>
        public async Task<List<NoteBusiness>> GetAllAsync(CancellationToken token, NoteFilter filter, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            filter = filter ?? new NoteFilter();
            var rows = (await AsyncConnection.Table<Entities.Accounting.Note.Note>().ToListAsync()).AsEnumerable();
            if (filter.Date1.HasValue) rows = rows.Where(x => x.DateSarResidM >= filter.Date1.Value);
            if (filter.Date2.HasValue) rows = rows.Where(x => x.DateSarResidM <= filter.Date2.Value);
            if (filter.CashierGuid.HasValue) rows = rows.Where(x => x.CashierGuid == filter.CashierGuid);
            if (filter.Pirority.HasValue) rows = rows.Where(x => x.Pirority == filter.Pirority.Value);
            if (filter.Status.HasValue) rows = rows.Where(x => x.Status == filter.Status.Value);
            if (filter.GroupGuids?.Count > 0) rows = rows.Where(x => filter.GroupGuids.Contains(x.GroupGuid));
            if (!string.IsNullOrWhiteSpace(filter.Search))
            {
                var text = filter.Search.Trim();
                rows = rows.Where(x => (x.Title ?? "").Contains(text) || (x.Text ?? "").Contains(text));
            }
            return await MapFromDatabase.MapListAsync(ContextGuid, rows.OrderBy(x => x.DateSarResidM).ToList(), null, tranName, token);
        }
    }
}
