using EntityCache.Business.Accounting.Note;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting.Note
{
    /// <summary>
    /// Members of the newer INoteRepository contract over the Note table: group counts, filtered
    /// lists, and the send state of each note (as PersistenceSyncRepository keeps it for other tables).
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

        public async Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var rows = await AsyncConnection.Table<Entities.Accounting.Note.Note>().Where(x =>
                x.ServerStatus != ServerStatusForClient.Success && x.ServerStatus != ServerStatusForClient.GoServer &&
                x.ServerStatus != ServerStatusForClient.Cancelled && x.ServerStatus != ServerStatusForClient.ServerSuccess).ToListAsync();
            return rows.Select(q => q.Guid).ToList();
        }

        /// <summary>
        /// Loads one note row, lets change fill it and writes it back under the database semaphore.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> ChangeRowAsync(Guid guid, Action<Entities.Accounting.Note.Note> change, CancellationToken token)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var ret = new ReturnedSaveFuncInfo();
            if (token.IsCancellationRequested)
                return ret.AddErrorTokenIsCancelled();
            try
            {
                await Locks.DbSemaphore.WaitAsync();
                try
                {
                    var row = await AsyncConnection.Table<Entities.Accounting.Note.Note>().Where(x => x.Guid == guid).FirstOrDefaultAsync();
                    if (row == null)
                        return ret;
                    change(row);
                    await AsyncConnection.InsertOrReplaceAsync(row);
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName = "")
            => ChangeRowAsync(item.Guid, row =>
            {
                row.HostRefrenced = item.HostRefrenced;
                row.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.ServerSuccess : ServerStatusForClient.ServerFail;
                row.DeliveryMessage = item.Message;
                row.DeliveryShortMessage = item.Shortmessage;
            }, token);

        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
            => ChangeRowAsync(del.Guid, row =>
            {
                row.ServerStatus = del.DeliveryStatus ? ServerStatusForClient.Success : ServerStatusForClient.Fail;
                row.DeliveryDate = DateTime.Now;
                row.DeliveryId = del.DeliveryId;
                row.DeliveryMessage = del.Message;
                row.DeliveryShortMessage = del.ShortMessage;
            }, token);

        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName = "")
            => ChangeRowAsync(guid, row => row.ServerStatus = status, token);
    }
}
