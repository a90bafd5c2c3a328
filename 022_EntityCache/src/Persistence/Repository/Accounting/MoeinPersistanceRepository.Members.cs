/*
 * Adds ledger (Moein) members: an update overload that takes a token, a bulk save from WebMoein
 * items, and reading and replacing the ledger's links to tafsil groups. Reading looks up each
 * linked group through TafsilGroupBusiness and keeps only the ones found. Replacing runs its
 * delete and insert under Locks.DbSemaphore in one SQLite transaction, and retries failures after
 * a one-second pause while tryCount lasts.
 */
using EntityCache.Business.Accounting;
using EntityCache.Entities.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    /// <summary>
    /// The members of the newer IMoeinRepository contract, over the Moein and
    /// MoeinTafsilGroupRelations tables.
    /// </summary>
    internal partial class MoeinPersistanceRepository
    {
        /// <summary>
        /// The token is accepted for the interface but not passed on, so this update cannot be
        /// cancelled through it.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateAccountAsync(Guid guid, decimal p0, short tryCount, CancellationToken token, string tranName)
            => UpdateAccountAsync(guid, p0, tryCount, tranName);

        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebMoein> items, CancellationToken token, string tranName)
        {
            // The web items are first mapped to business objects with the shared MoeinMapper, and
            // then saved through the existing SaveRangeAsync.
            var list = await ((IItemAsyncMapper<WebMoein, MoeinBusiness>)MoeinMapper.Instance).MapListAsync(ContextGuid, items, null, tranName, token);
            return await SaveRangeAsync(list, 10, tranName);
        }

        /// <summary>
        /// The tafsil groups linked to the ledger, read through the group business (and its cache).
        /// </summary>
        public async Task<List<TafsilGroupBusiness>> GetAllMoeinRelationTafsilLevelAsync(Guid moeinGuid)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var ret = new List<TafsilGroupBusiness>();
            var rows = await AsyncConnection.Table<MoeinTafsilGroupRelations>().Where(q => q.MoeinGuid == moeinGuid).ToListAsync();
            foreach (var row in rows)
            {
                // Groups are fetched one at a time. A relation whose group is not found is dropped
                // from the result instead of adding a null.
                var group = await TafsilGroupBusiness.GetAsync(ContextGuid, row.TafsilGroupGuid);
                if (group != null) ret.Add(group);
            }
            return ret;
        }

        /// <summary>
        /// Replaces the tafsil groups linked to the ledger with the given ones, in one transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveMoeinRelationTafsilLevelAsync(Guid moeinGuid, List<TafsilGroupBusiness> tafsilGroups, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // A null list counts as empty, null entries are skipped, and duplicate Guids collapse
            // to one relation row. Passing no groups therefore clears every link of the ledger.
            var rows = (tafsilGroups ?? new List<TafsilGroupBusiness>()).Where(q => q != null).Select(q => q.Guid).Distinct()
                .Select(g => new MoeinTafsilGroupRelations { MoeinGuid = moeinGuid, TafsilGroupGuid = g }).ToList();
            try
            {
                // The semaphore is taken before the transaction and released in the finally block,
                // even when the transaction throws.
                await Locks.DbSemaphore.WaitAsync(token);
                try
                {
                    // Delete and insert run in one transaction, so either the old links are fully
                    // replaced or they remain unchanged.
                    await AsyncConnection.RunInTransactionAsync(db =>
                    {
                        db.Execute("DELETE FROM MoeinTafsilGroupRelations WHERE MoeinGuid = ?", moeinGuid);
                        db.InsertAll(rows);
                    });
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
                return new ReturnedSaveFuncInfo();
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown rather than retried or logged.
                throw;
            }
            catch (Exception ex)
            {
                // Each retry waits one second and passes tryCount - 1. A tryCount of 2 allows
                // three attempts in all. After the last failure the error is logged and returned
                // inside ReturnedSaveFuncInfo instead of being thrown.
                if (tryCount > 0)
                {
                    await Task.Delay(1000, token);
                    return await SaveMoeinRelationTafsilLevelAsync(moeinGuid, tafsilGroups, (short)(tryCount - 1), token, tranName);
                }
                Log.Error(ex, "");
                return new ReturnedSaveFuncInfo(ex: ex);
            }
        }
    }
}
