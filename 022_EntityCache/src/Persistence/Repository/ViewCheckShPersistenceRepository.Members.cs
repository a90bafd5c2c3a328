/*
 * Reads cheques from the ViewCheckSh table as filtered lists, a per-status summary and
 * carried-over checks, and writes new cheque statuses. Every status operation funnels into the
 * guid-based SetStatusAsync, which holds Locks.DbSemaphore for the updates. The operations differ
 * only in the status they write; their dates and voucher numbers are not used here. Queries load
 * the whole table and filter in memory, and failures are logged through WebErrorLog and become an
 * empty or default result, or an entry in the returned result.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque.Pardakhtcheque;
using EntityCache.Entities.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// The members of the IViewCheckShRepository contract, over the ViewCheckSh table. The status
    /// operations set the cheques' status; the documents of the operation are written by the
    /// accounting side.
    /// </summary>
    partial class ViewCheckShPersistenceRepository
    {
        public async Task<IEnumerable<ViewCheckShBusiness>> GetAllAsync(ENCheckSHStatus? status, DateTime? date1, DateTime? date2, CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            try
            {
                var rows = await AsyncConnection.Table<ViewCheckSh>().ToListAsync();
                // Each null argument drops its condition; the due-date bounds are inclusive, and
                // the list comes earliest due date first.
                var list = rows.Where(x => (status == null || x.Status == status)
                                           && (date1 == null || x.DateSarresidM >= date1)
                                           && (date2 == null || x.DateSarresidM <= date2))
                    .OrderBy(x => x.DateSarresidM).ToList();
                return await MapFromDatabase.MapListAsync(ContextGuid, list, null, tranName, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new List<ViewCheckShBusiness>();
            }
        }

        /// <summary>
        /// True when the cheque was brought over from the opening of the period.
        /// </summary>
        public async Task<bool> CheckSHA2re_ISEnteghaliAsync(Guid guid, CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            try
            {
                var row = await AsyncConnection.Table<ViewCheckSh>().Where(x => x.Guid == guid).FirstOrDefaultAsync();
                // A missing cheque counts as not carried over, and so does any error, which is
                // logged and gives false.
                return row != null && row.Aval2re;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        /// <summary>
        /// The carried-over state record of a paid cheque, read from its own table by Guid; null
        /// when there is none.
        /// </summary>
        public async Task<PardakhtChequeSHA2reBusiness> GetA2reAsync(Guid guid, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            try
            {
                // Reads from the PardakhtChequeSHA2re table rather than ViewCheckSh, matched on
                // the same Guid.
                var row = await AsyncConnection.Table<EntityCache.Entities.Accounting.Cheque.Pardakhtcheque.PardakhtChequeSHA2re>()
                    .Where(x => x.Guid == guid).FirstOrDefaultAsync();
                if (row == null)
                    return null;
                // Status is always set to true on the returned record, whatever the row holds.
                return new PardakhtChequeSHA2reBusiness(ContextGuid)
                {
                    Guid = row.Guid,
                    TafsilGuid = row.TafsilGuid,
                    MoeinGuid = row.MoeinGuid,
                    UserGuid = row.UserGuid,
                    Is_Enteghali = row.Is_Enteghali,
                    PardakhtDate = row.PardakhtDate,
                    Modified = row.Modified,
                    Status = true
                };
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Writes Pardakht_Shode for payment; Ebtal and Bargasht_Zadan follow below, each applied
        /// to every cheque in checkList.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ElamPardakhtAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = "")
            => SetStatusAsync(checkList, ENCheckSHStatus.Pardakht_Shode, token);

        public Task<ReturnedSaveFuncInfo> EbtalAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = "")
            => SetStatusAsync(checkList, ENCheckSHStatus.Ebtal, token);

        public Task<ReturnedSaveFuncInfo> BargashtAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = "")
            => SetStatusAsync(checkList, ENCheckSHStatus.Bargasht_Zadan, token);

        /// <summary>
        /// This and the two following reversals all write Skip, not a separate status of their own.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> PardakhtShode2PardakhtaniAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = "")
            => SetStatusAsync(checkList, ENCheckSHStatus.Skip, token);

        public Task<ReturnedSaveFuncInfo> Bargashty2PardakhtaniAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = "")
            => SetStatusAsync(checkList, ENCheckSHStatus.Skip, token);

        public Task<ReturnedSaveFuncInfo> Ebtal2PardakhtaniAsync(List<ViewCheckShBusiness> checkList, CancellationToken token, string tranName = "")
            => SetStatusAsync(checkList, ENCheckSHStatus.Skip, token);

        /// <summary>
        /// Wraps the single guid in an array so it takes the same locked update path as the list
        /// operations.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ForceUpdateChecqueStatusAsync(Guid chequeGuid, ENCheckSHStatus status, CancellationToken token, string tranName = "")
            => SetStatusAsync(new[] { chequeGuid }, status, token);

        public async Task<IEnumerable<ChequeSHSummaryViewModel>> GetSummaryAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            try
            {
                var rows = await AsyncConnection.Table<ViewCheckSh>().ToListAsync();
                // Groups by status after the due-date filter: two cheques of one status priced 100
                // and 250 give Count 2 and Sum 350, and a status with no cheques in range gets no
                // entry.
                return rows.Where(x => (date1 == null || x.DateSarresidM >= date1) && (date2 == null || x.DateSarresidM <= date2))
                    .GroupBy(x => x.Status)
                    .Select(g => new ChequeSHSummaryViewModel { Status = g.Key, Count = g.Count(), Sum = g.Sum(x => x.Price) })
                    .ToList();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new List<ChequeSHSummaryViewModel>();
            }
        }

        /// <summary>
        /// A null list becomes an empty sequence, so nothing is updated and an empty, successful
        /// result comes back.
        /// </summary>
        private Task<ReturnedSaveFuncInfo> SetStatusAsync(List<ViewCheckShBusiness> checkList, ENCheckSHStatus status, CancellationToken token)
            => SetStatusAsync(checkList?.Select(x => x.Guid) ?? Enumerable.Empty<Guid>(), status, token);

        private async Task<ReturnedSaveFuncInfo> SetStatusAsync(IEnumerable<Guid> guids, ENCheckSHStatus status, CancellationToken token)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var ret = new ReturnedSaveFuncInfo();
            // A token that is already cancelled gives an error result without touching the
            // semaphore, while a cancellation during the wait below throws instead.
            if (token.IsCancellationRequested)
                return ret.AddErrorTokenIsCancelled();
            try
            {
                // Taken outside the inner try so that Release runs only after a successful wait.
                await Locks.DbSemaphore.WaitAsync(token);
                try
                {
                    // One timestamp is taken before the loop, so every cheque in the call gets the
                    // same Modified value.
                    var now = DateTime.Now;
                    // Each guid is updated by its own statement, with no transaction opened here.
                    // A guid with no row changes nothing, and the status enum is stored as its
                    // short value.
                    foreach (var guid in guids)
                        await AsyncConnection.ExecuteAsync("UPDATE ViewCheckSh SET Status = ?, Modified = ? WHERE Guid = ?", (short)status, now, guid);
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // The exception is recorded in the returned result rather than thrown, so callers
                // must check the result.
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
