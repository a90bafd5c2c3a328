/*
 * Reads stock-count sheets (PrdAnbarGardani) and their detail lines from SQLite. It builds report
 * rows from them and rewrites single columns or send state of a stored sheet. The lookups by
 * number, sanad number or guid return the first matching row and go through WithDetailsAsync,
 * which maps the row and then fills its lines through the prdAnbarGardaniDet repository. The
 * report queries load whole tables and filter in memory. Every write here goes through
 * ChangeRowAsync, which reads, changes and replaces one row while holding Locks.DbSemaphore. The
 * cache members throw NotSupportedException.
 */
using EntityCache.Business.Accounting;
using EntityCache.Entities.Accounting;
using EntityCache.Entities.Anbar;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Records.AnbarGardani;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    /// <summary>
    /// Members of the newer IPrdAnbarGardaniRepository contract over the PrdAnbarGardani and
    /// PrdAnbarGardaniDet tables: lookups by number, report rows, column updates and send state.
    /// </summary>
    internal partial class PrdAnbarGardaniPersistenceRepository
    {
        /// <summary>
        /// Turns a stored row into a business object with its detail lines attached. A null row
        /// returns null. When the mapper returns null, no lines are loaded and null is returned.
        /// </summary>
        private async Task<PrdAnbarGardaniBusiness> WithDetailsAsync(PrdAnbarGardani row, CancellationToken token, string tranName)
        {
            if (row == null)
                return null;
            var item = await MapFromDatabase.MapAsync(ContextGuid, row, null, tranName, token);
            if (item != null)
                await prdAnbarGardaniDet.GetAllAsync(item, token, tranName);
            return item;
        }

        public async Task<PrdAnbarGardaniBusiness> GetByNumberAsync(int number, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            // When NextNumberAsync is called with a statusId, sheets of different status kinds can
            // share a number, so this returns whichever matching row the query yields first.
            return await WithDetailsAsync(await AsyncConnection.Table<PrdAnbarGardani>().Where(x => x.Number == number).FirstOrDefaultAsync(), token, tranName);
        }

        public async Task<PrdAnbarGardaniBusiness> GetAsync(int sanadNumber, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            // Matches on the accounting document number (SanadNo), not on the sheet number. Only
            // the first match is returned.
            return await WithDetailsAsync(await AsyncConnection.Table<PrdAnbarGardani>().Where(x => x.SanadNo == sanadNumber).FirstOrDefaultAsync(), token, tranName);
        }

        public async Task<PrdAnbarGardaniBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return await WithDetailsAsync(await AsyncConnection.Table<PrdAnbarGardani>().Where(x => x.Guid == guid).FirstOrDefaultAsync(), token, tranName);
        }

        /// <summary>
        /// One more than the largest number in use (for the given sheet kind when statusId is set); 1 for an empty table.
        /// </summary>
        public async Task<int> NextNumberAsync(int? statusId, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            // The whole table is read and filtered in memory. For example, with numbers 3 and 7
            // under status 1 and 9 under status 2, statusId 1 gives 8, null gives 10, and a status
            // with no rows gives 1.
            var rows = await AsyncConnection.Table<PrdAnbarGardani>().ToListAsync();
            if (statusId.HasValue)
                rows = rows.Where(x => x.StatusId == statusId.Value).ToList();
            return rows.Count == 0 ? 1 : rows.Max(x => x.Number) + 1;
        }

        /// <summary>
        /// The detail lines of the master, read into it and narrowed to the filter's depot when one is given.
        /// </summary>
        public async Task<List<PrdAnbarGardaniDetBusiness>> GetAllAsync(PrdAnbarGardaniBusiness master, AnbarGardaniFilter filter, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            if (master == null)
                return new List<PrdAnbarGardaniDetBusiness>();
            // Lines are read from the database only when the master holds none. A master that
            // already carries lines is filtered as it stands, without being reread.
            if (!master.ListAnbarGardaniDet.Any())
                await prdAnbarGardaniDet.GetAllAsync(master, token, tranName);
            var list = master.ListAnbarGardaniDet.AsEnumerable();
            // A null filter or a null DepotGuid returns every line of the master.
            if (filter?.DepotGuid != null)
                list = list.Where(q => q.DptGuid == filter.DepotGuid.Value);
            return list.ToList();
        }

        /// <summary>
        /// Report rows by date range, depot (of any line), type, status and description text; each unset part is skipped.
        /// </summary>
        public async Task<List<PrdAnbarGardaniReportBusiness>> GetAllAsync(AnbarGardaniFilter filter, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            // A null filter behaves as an empty one, so every sheet is returned.
            filter = filter ?? new AnbarGardaniFilter();
            var rows = (await AsyncConnection.Table<PrdAnbarGardani>().ToListAsync()).AsEnumerable();
            // Indexing the lookup with a guid that has no lines gives an empty sequence. Such a
            // sheet then gets zero quantity sums and never passes the depot filter.
            var dets = (await AsyncConnection.Table<PrdAnbarGardaniDet>().ToListAsync()).ToLookup(q => q.MasterGuid);
            if (filter.DateFrom.HasValue) rows = rows.Where(x => x.DateM >= filter.DateFrom.Value);
            if (filter.DateTo.HasValue) rows = rows.Where(x => x.DateM <= filter.DateTo.Value);
            if (filter.Type.HasValue) rows = rows.Where(x => x.Type == filter.Type.Value);
            if (filter.Status.HasValue) rows = rows.Where(x => x.Status == filter.Status.Value);
            // A sheet is kept when at least one of its lines is in the requested depot. The
            // sheet's other lines still count toward its sums.
            if (filter.DepotGuid.HasValue) rows = rows.Where(x => dets[x.Guid].Any(d => d.DptGuid == filter.DepotGuid.Value));
            // Only the search text is trimmed. String.Contains is case-sensitive and ordinal, so
            // "Abc" does not match "abc".
            if (!string.IsNullOrWhiteSpace(filter.Description)) rows = rows.Where(x => (x.Description ?? "").Contains(filter.Description.Trim()));
            // Rows come out newest date first.
            return rows.OrderByDescending(x => x.DateM).Select(x => ToReport(x, dets[x.Guid])).ToList();
        }

        /// <summary>
        /// KasrSum and EzafeSum are copied from the master row. KasrQt and EzafeQt are summed here
        /// from the lines, for example line shortages 2 and 3 give KasrQt 5.
        /// </summary>
        private static PrdAnbarGardaniReportBusiness ToReport(PrdAnbarGardani x, IEnumerable<PrdAnbarGardaniDet> dets) => new PrdAnbarGardaniReportBusiness
        {
            Guid = x.Guid,
            Number = x.Number,
            SanadNo = x.SanadNo,
            DateM = x.DateM,
            Description = x.Description,
            KasrSum = x.KasrSum,
            EzafeSum = x.EzafeSum,
            KasrQt = dets.Sum(d => d.QtKasr),
            EzafeQt = dets.Sum(d => d.QtEzafe),
            ServerStatus = x.ServerStatus,
            StatusId = x.StatusId,
            Type = x.Type
        };

        public async Task<PrdAnbarGardaniReportBusiness> GetReportAsync(Guid guid, CancellationToken token, string tranName = null)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            var row = await AsyncConnection.Table<PrdAnbarGardani>().Where(x => x.Guid == guid).FirstOrDefaultAsync();
            if (row == null)
                return null;
            // Only this sheet's lines are read, not the whole detail table as in the filtered
            // report.
            return ToReport(row, await AsyncConnection.Table<PrdAnbarGardaniDet>().Where(d => d.MasterGuid == guid).ToListAsync());
        }

        /// <summary>
        /// Depot of one detail line; Guid.Empty when the line is not stored.
        /// </summary>
        public async Task<Guid> GetDepotGuidAsync(Guid detailGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            var det = await AsyncConnection.Table<PrdAnbarGardaniDet>().Where(x => x.Guid == detailGuid).FirstOrDefaultAsync();
            // Guid.Empty serves as the "not found" answer, so callers cannot tell a missing line
            // from a line stored with an empty depot.
            return det?.DptGuid ?? Guid.Empty;
        }

        /// <summary>
        /// Stock on hand per product and depot (from the product-depot relation), for closing the count.
        /// </summary>
        public async Task<List<AnbarGardaniEkhtetamRecord>> GetAllEkhtetamRecordsAsync(CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            var rows = await AsyncConnection.Table<PrdAnbarRelation>().ToListAsync();
            // Product-depot pairs with a zero amount are left out. Negative amounts are kept.
            return rows.Where(x => x.Amount != 0).Select(x => new AnbarGardaniEkhtetamRecord { ProductGuid = x.PrdGuid, DepotGuid = x.AnbarGuid, Amount = x.Amount }).ToList();
        }

        public async Task<List<PrdAnbarGardaniBusiness>> GetAllNotSentAsync(CancellationToken token, string tranName = null)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            // Every state other than these four counts as not sent, including Fail and ServerFail,
            // which SetDeliveryAsync and SetSaveResultAsync write on failure.
            var rows = await AsyncConnection.Table<PrdAnbarGardani>().Where(x =>
                x.ServerStatus != ServerStatusForClient.Success && x.ServerStatus != ServerStatusForClient.GoServer &&
                x.ServerStatus != ServerStatusForClient.Cancelled && x.ServerStatus != ServerStatusForClient.ServerSuccess).ToListAsync();
            var list = new List<PrdAnbarGardaniBusiness>();
            foreach (var row in rows)
                list.Add(await WithDetailsAsync(row, token, tranName));
            return list;
        }

        /// <summary>
        /// Loads one sheet row, lets change fill it and writes it back under the database semaphore.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> ChangeRowAsync(Guid guid, Action<PrdAnbarGardani> change, CancellationToken token)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            var ret = new ReturnedSaveFuncInfo();
            // Cancellation is checked only here, before the lock is taken.
            if (token.IsCancellationRequested)
                return ret.AddErrorTokenIsCancelled();
            try
            {
                // Serializes this read-change-write with any other code that waits on the same
                // semaphore, so two changes to one row cannot interleave.
                await Locks.DbSemaphore.WaitAsync();
                try
                {
                    var row = await AsyncConnection.Table<PrdAnbarGardani>().Where(x => x.Guid == guid).FirstOrDefaultAsync();
                    // A missing row is not reported as an error. The empty result comes back and
                    // nothing is written.
                    if (row == null)
                        return ret;
                    change(row);
                    // The whole row is written back, so every column holds the values read just
                    // above plus the change.
                    await AsyncConnection.InsertOrReplaceAsync(row);
                }
                finally
                {
                    // Released in finally, so an exception from change or from the write does not
                    // leave the semaphore held.
                    Locks.DbSemaphore.Release();
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and put into the result rather than rethrown.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Modified is stamped with local time, as in UpdateDateAsync.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateTypeAsync(Guid guid, SanadType type, CancellationToken token, short tryCount, string tranName)
            => ChangeRowAsync(guid, row => { row.Type = type; row.Modified = DateTime.Now; }, token);

        public Task<ReturnedSaveFuncInfo> UpdateDateAsync(Guid guid, DateTime date, CancellationToken token, string tranName)
            => ChangeRowAsync(guid, row => { row.DateM = date; row.Modified = DateTime.Now; }, token);

        /// <summary>
        /// Unlike the type and date updates, this leaves Modified unchanged.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName = null)
            => ChangeRowAsync(guid, row => row.SanadNo = sanadNo, token);

        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName = null)
            => ChangeRowAsync(item.Guid, row =>
            {
                row.HostRefrenced = item.HostRefrenced;
                // A true SaveResultStatus gives ServerSuccess, which GetAllNotSentAsync skips.
                // False gives ServerFail, which it picks up again.
                row.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.ServerSuccess : ServerStatusForClient.ServerFail;
                row.DeliveryMessage = item.Message;
                row.DeliveryShortMessage = item.Shortmessage;
            }, token);

        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
            => ChangeRowAsync(del.Guid, row =>
            {
                // Success drops the sheet from GetAllNotSentAsync. Fail keeps it there, and the
                // delivery date is set either way.
                row.ServerStatus = del.DeliveryStatus ? ServerStatusForClient.Success : ServerStatusForClient.Fail;
                row.DeliveryDate = DateTime.Now;
                row.DeliveryId = del.DeliveryId;
                row.DeliveryMessage = del.Message;
                row.DeliveryShortMessage = del.ShortMessage;
            }, token);

        // The persistence layer keeps no cache; as in the other persistence repositories these are not supported.
        public Task Add2CacheAsync(PrdAnbarGardaniBusiness item, CancellationToken token, string tranName = null) => throw new NotSupportedException();
        public Task ClearCachedItemAsync(Guid guid, CancellationToken token, string tranName = null) => throw new NotSupportedException();
        public Task ClearCachedAsync(CancellationToken token, string tranName = null) => throw new NotSupportedException();
    }
}
