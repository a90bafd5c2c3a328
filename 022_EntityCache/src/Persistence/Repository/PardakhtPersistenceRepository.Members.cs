/*
 * Filters rows of the Pardakht table for a report, lists the active rows that have no transfer
 * date, and stamps a transfer date on one row. GetAllAsync loads the whole table, applies every
 * filter condition in memory, sorts by Date and maps the result to report objects.
 * GetNotTransferedAsync instead lets the query do the filtering. Both throw
 * ObjectDisposedException once the repository is disposed and pass cancellation on to the caller.
 * Other errors are logged, after which GetAllAsync returns null and GetNotTransferedAsync returns
 * an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// The members of the newer IPardakhtRepository contract, over the same table.
    /// </summary>
    internal partial class PardakhtPersistenceRepository
    {
        public async Task<IEnumerable<PardakhtReportBusiness>> GetAllAsync(KhazaneFilter filter, CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            try
            {
                // With a null filter every condition below is skipped, so all rows come back
                // ordered by Date.
                filter = filter ?? new KhazaneFilter();
                // An empty description turns that condition off, and a row with a null Description
                // is compared as an empty string.
                var desc = Text.FixString(filter.Description ?? "");
                // The whole table is read before any filtering, so the time this takes grows with
                // the table, not with the result.
                var rows = await AsyncConnection.Table<EntityCache.Entities.Pardakht>().ToListAsync();
                // IsDelivered wins whenever it has a value; Isdelivered is consulted only when
                // IsDelivered is null.
                var isDelivered = filter.IsDelivered ?? filter.Isdelivered;
                // Each condition is switched off by a null, empty or zero filter value. For
                // example, SumFrom 0 with SumTo 500 keeps every row whose Sum is at most 500. A
                // row counts as sent when HostRefrenced is non-empty, as delivered when DeliveryId
                // is above zero, and as having cash when SumNaghd is non-zero.
                var list = rows.Where(x =>
                        (filter.DateFrom == null || x.Date >= filter.DateFrom)
                        && (filter.DateTo == null || x.Date <= filter.DateTo)
                        && (filter.SumFrom == 0 || x.Sum >= filter.SumFrom)
                        && (filter.SumTo == 0 || x.Sum <= filter.SumTo)
                        && (filter.Id2From == 0 || x.Id2 >= filter.Id2From)
                        && (filter.Id2To == 0 || x.Id2 <= filter.Id2To)
                        && (filter.Id2 == null || filter.Id2.Count == 0 || filter.Id2.Contains(x.Id2))
                        && (desc == "" || (x.Description ?? "").Contains(desc))
                        && (string.IsNullOrEmpty(filter.HostRefrences) || x.HostRefrenced == filter.HostRefrences)
                        && (filter.CashierGuid == null || x.UserGuid == filter.CashierGuid)
                        && (filter.TafsilGuid == null || x.TafsilGuid == filter.TafsilGuid)
                        && (string.IsNullOrEmpty(filter.CustomerFullName) || (x.FullName ?? "").Contains(filter.CustomerFullName))
                        && (filter.Sources == null || filter.Sources.Count == 0 || filter.Sources.Contains(x.Source))
                        && (filter.IsSent == null || filter.IsSent == !string.IsNullOrEmpty(x.HostRefrenced))
                        && (isDelivered == null || isDelivered == (x.DeliveryId > 0))
                        && (filter.IsTemp == null || x.IsTemp == filter.IsTemp)
                        && (filter.Status == null || x.Status == filter.Status)
                        && (filter.HasSumNaghd == null || filter.HasSumNaghd == (x.SumNaghd != 0)))
                    .OrderBy(x => x.Date).ToList();
                return await MapFromDatabaseToReport.MapListAsync(ContextGuid, list, null, tranName, token);
            }
            catch (OperationCanceledException)
            {
                // Cancellation from the mapping reaches the caller without being logged.
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                // Callers must tell this null apart from an empty report, which means no row
                // matched.
                return null;
            }
        }

        /// <summary>
        /// The Guids of the active payments not yet transferred.
        /// </summary>
        public async Task<List<Guid>> GetNotTransferedAsync(CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            try
            {
                // Only rows with Status set and no TransferDate are read, so every row that
                // UpdateTransferDateAsync has stamped drops out.
                var rows = await AsyncConnection.Table<EntityCache.Entities.Pardakht>()
                    .Where(x => x.Status && x.TransferDate == null).ToListAsync();
                return rows.Select(x => x.Guid).ToList();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                // After a failure the empty list looks the same as having nothing left to
                // transfer.
                return new List<Guid>();
            }
        }

        /// <summary>
        /// Marks one payment as transferred at the given date (now when none is given).
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(OperationTransfer filter, CancellationToken token = default, string tranName = "")
            => ExecuteUpdateAsync("UPDATE Pardakht SET TransferDate = ? WHERE Guid = ?", token, filter.TransferDate ?? DateTime.Now, filter.ObjectGuid);
    }
}
