/*
 * Reads and writes links between a Moein record and tafsil groups through the per-context
 * repository that ClsCache.GetCache(contextGuid) returns. Each write method follows one pattern:
 * it takes a single static semaphore, begins a transaction when the caller passed no transaction
 * name, calls the repository, and in finally hands the error flag to ClsCache.TransactionDestiny.
 * The Save*RelationsAsync methods replace a whole set: they read the existing rows for one side,
 * remove them through RemoveAsync under the same transaction name, then save each new pairing and
 * stop at the first error. Errors and exceptions are gathered into a ReturnedSaveFuncInfo instead
 * of being thrown.
 */
using EntityCache.Cache.Database.SqlServer;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Connections;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Utility.Interface;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// An instance holds one relation to be written by SaveAsync, and ContextGuid picks the cache
    /// it is written to; the static methods work on whole sets of relations for a context passed in
    /// explicitly.
    /// </summary>
    public class MoeinTafsilGroupRelationsBusiness : IMoeinTafsilGroupRelations, IHasContext
    {
        /// <summary>
        /// Static with a single slot, so every guarded method of this class, for every context,
        /// runs one at a time against the others.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public Guid MoeinGuid { get; set; }
        public Guid TafsilGroupGuid { get; set; }
        public string ContextGuid { get; set; }
        /// <summary>
        /// The Guid-based set methods never assign Level, so every relation they build is saved
        /// with this default.
        /// </summary>
        public EnMoeinTafsilRelationLevel Level { get; set; } = EnMoeinTafsilRelationLevel.Moein;

        /// <summary>
        /// Only the context is set here; MoeinGuid and TafsilGroupGuid stay Guid.Empty until
        /// assigned, as the object initializers in the static methods do.
        /// </summary>
        public MoeinTafsilGroupRelationsBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        /// <summary>
        /// Takes no semaphore and opens no transaction. The set methods call it with one filter
        /// null to read every relation for the other side, passing their own tranName so the read
        /// happens inside their transaction.
        /// </summary>
        public static Task<IEnumerable<MoeinTafsilGroupRelationsBusiness>> GetAllAsync(string contextGuid, Guid? moeinGuid, Guid? tafsilGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IMoeinTafsilGroupRelations.GetAllAsync(moeinGuid, tafsilGuid, token, tranName);
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token, bool awaitOnSemaphore = true, short tryCount = 10,
            string tranName = "")
        {
            // An empty or null tranName means this call owns the transaction: a fresh Guid string
            // becomes its name, it is begun below and ended in finally. A caller passing, for
            // example, "T1" joins that transaction, and this method neither begins nor ends it.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // Set only once the cancellation check has passed, so an early cancelled return does
            // not reach TransactionDestiny in finally.
            bool transactionHasBeenCreated = false;
            try
            {
                // The guard is disposed at the end of the using block, so the semaphore is held
                // for the whole repository call; the string labels the operation and 60000 is
                // passed as the wait limit.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "MoineTafsilGroupRelationBusiness/SaveAsync", 60000, token))
                {
                    // Checked right after the guard is acquired; returning here still runs
                    // finally, but the flag above is still false, so no transaction is ended.
                    if (dis.Token.IsCancellationRequested == true)
                        return ret.AddErrorTokenIsCancelled("", "", nameof(SaveAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());

                    if (autoTran == true)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60_000, nameof(SaveAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber()), ReturnedState.SUCCESS_MSG,
                            nameof(SaveAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());
                    transactionHasBeenCreated = true;
                    // Runs even when the caller supplied the transaction, in which case tranName
                    // ties this write to the caller's transaction.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IMoeinTafsilGroupRelations.SaveAsync(this, tryCount, token, tranName), ReturnedState.SUCCESS_MSG,
                      nameof(SaveAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and folded into ret, so callers must check ret.HasError
                // rather than catch.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(SaveAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());
            }
            finally
            {
                // ret.HasError at this point includes any exception caught above, so a failed save
                // is reported to TransactionDestiny as an error.
                if (autoTran == true && transactionHasBeenCreated == true)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true, nameof(SaveAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber()), ReturnedState.SUCCESS_MSG, nameof(SaveAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());
            }
            return ret;
        }

        /// <summary>
        /// Replaces every relation of one Moein with one relation per Guid in lstTafsilLevelGuid.
        /// For a list [A, Guid.Empty, B], existing rows for moeinGuid are removed, then (moeinGuid,
        /// A) and (moeinGuid, B) are saved; a null list only clears the existing rows.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveMoeinRelationsAsync(string contextGuid, Guid moeinGuid, List<Guid> lstTafsilLevelGuid, bool awaitOnSemaphore = true, short tryCount = 10,
            string tranName = null, CancellationToken token = default)
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "MoineTafsilGroupRelationBusiness/SaveRelationAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested == true)
                        return ret.AddErrorTokenIsCancelled("", "", nameof(SaveMoeinRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());

                    if (autoTran == true)
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60_000, nameof(SaveMoeinRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber()), ReturnedState.SUCCESS_MSG,
                            nameof(SaveMoeinRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber()); ;

                    // Read under tranName, so it sees the rows of the caller's transaction when
                    // one was supplied.
                    var lst = await GetAllAsync(contextGuid, moeinGuid, null, token, tranName);
                    // RemoveAsync gets awaitOnSemaphore false because this method already holds
                    // the same static semaphore, and it gets tranName, so it neither begins nor
                    // ends a transaction of its own.
                    if (lst != null && lst.Any())
                        ret.AddReturnedValue(await RemoveAsync(contextGuid, moeinGuid, null, false, tryCount, token, tranName), ReturnedState.SUCCESS_MSG,
                          nameof(SaveMoeinRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());

                    // A failed removal stops the method before any insert; finally still passes
                    // the error to TransactionDestiny.
                    if (ret.HasError == true)
                        return ret;
                    if (lstTafsilLevelGuid != null)
                        foreach (var item in lstTafsilLevelGuid)
                        {
                            // Empty Guids are skipped, so they never become relations.
                            if (item == Guid.Empty)
                                continue;
                            // A new object per item, so each saved relation carries this method's
                            // context and moeinGuid.
                            var rl = new MoeinTafsilGroupRelationsBusiness(contextGuid) { MoeinGuid = moeinGuid, TafsilGroupGuid = item };
                            ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IMoeinTafsilGroupRelations.SaveAsync(rl, tryCount, token, tranName), ReturnedState.SUCCESS_MSG,
                              nameof(SaveMoeinRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());
                            // The first failed insert ends the loop; items saved before it stay in
                            // the same transaction, whose outcome is decided in finally with
                            // HasError true.
                            if (ret.HasError == true)
                                return ret;
                        }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(SaveMoeinRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());
            }
            finally
            {
                // Unlike SaveAsync, this runs whenever the method owns the transaction, including
                // after an early return.
                if (autoTran == true)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true, nameof(SaveMoeinRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber()), ReturnedState.SUCCESS_MSG, nameof(SaveMoeinRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());

                // Fire-and-forget: the resend is started on the thread pool and not awaited, after
                // every call in a buffered context whose Source is not ApplicationService, whether
                // or not this call failed.
                if (ClsCache.GetCache(contextGuid).BufferEnable == true && ClsCache.GetCache(contextGuid).Source != ENSource.ApplicationService)
                    Task.Run(() => MoeinBusiness.ResendNotSentsAsync(contextGuid, default));
            }
            return ret;
        }

        /// <summary>
        /// Mirror of the Guid-list SaveMoeinRelationsAsync for the other side: it replaces every
        /// relation of tafsilGroupGuid with one per non-empty Moein Guid in lstMoeinGuid.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveTafsilRelationsAsync(string contextGuid, Guid tafsilGroupGuid, List<Guid> lstMoeinGuid, bool awaitOnSemaphore = true, short tryCount = 10,
            string tranName = null, CancellationToken token = default)
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            // Progress marker updated before each step and written into the error log, so the log
            // shows how far the method got; an exception thrown by the repository save leaves it
            // at 8 and logs "#Line_8".
            var line = 0;

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "MoineTafsilGroupRelationBusiness/SaveRelationAsync", 60000, token))
                {
                    line = 1;
                    if (dis.Token.IsCancellationRequested == true)
                        return ret.AddErrorTokenIsCancelled("", "", nameof(SaveTafsilRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());

                    if (autoTran == true)
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60_000, nameof(SaveTafsilRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber()), ReturnedState.SUCCESS_MSG,
                            nameof(SaveTafsilRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber()); ;

                    line = 2;
                    // Filters by tafsil group only, matching the RemoveAsync call below that
                    // passes null for the Moein side.
                    var lst = await GetAllAsync(contextGuid, null, tafsilGroupGuid, token, tranName);

                    line = 3;
                    if (lst != null && lst.Any())
                        ret.AddReturnedValue(await RemoveAsync(contextGuid, null, tafsilGroupGuid, false, tryCount, token, tranName), ReturnedState.SUCCESS_MSG,
                          nameof(SaveTafsilRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());

                    line = 4;
                    // A failed removal returns here, before any insert.
                    if (ret.HasError == true)
                        return ret;
                    line = 5;
                    if (lstMoeinGuid != null)
                        foreach (var item in lstMoeinGuid)
                        {
                            line = 6;
                            if (item == Guid.Empty)
                                continue;
                            line = 7;
                            // Here the loop item fills MoeinGuid and the fixed group fills
                            // TafsilGroupGuid, the reverse of SaveMoeinRelationsAsync.
                            var rel = new MoeinTafsilGroupRelationsBusiness(contextGuid) { MoeinGuid = item, TafsilGroupGuid = tafsilGroupGuid };
                            line = 8;
                            ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IMoeinTafsilGroupRelations.SaveAsync(rel, tryCount, token, tranName), ReturnedState.SUCCESS_MSG,
                              nameof(SaveTafsilRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());
                            line = 9;
                            if (ret.HasError == true)
                                return ret;
                        }
                }
            }
            catch (Exception ex)
            {
                // The marker in the message is the last step reached before the exception.
                Log.Error(ex, $"#Line_{line}");
                ret.AddReturnedValue(ex, "", nameof(SaveTafsilRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());
            }
            finally
            {
                if (autoTran == true)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true, nameof(SaveTafsilRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber()), ReturnedState.SUCCESS_MSG, nameof(SaveTafsilRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());

                if (ClsCache.GetCache(contextGuid).BufferEnable == true && ClsCache.GetCache(contextGuid).Source != ENSource.ApplicationService)
                    Task.Run(() => MoeinBusiness.ResendNotSentsAsync(contextGuid, default));
            }
            return ret;
        }

        /// <summary>
        /// Same replace pattern as the Guid-list overload, but each item is an already built
        /// relation saved as it is: MoeinGuid, TafsilGroupGuid and Level come from the item, not
        /// from moeinGuid, and Guid.Empty values are not skipped.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveMoeinRelationsAsync(string contextGuid, Guid moeinGuid, List<MoeinTafsilGroupRelationsBusiness> lstTafsilLevelGuid, bool awaitOnSemaphore = true, short tryCount = 10,
            string tranName = null, CancellationToken token = default)
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "MoineTafsilGroupRelationBusiness/SaveRelationAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested == true)
                        return ret.AddErrorTokenIsCancelled("", "", nameof(SaveMoeinRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());

                    if (autoTran == true)
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60_000, nameof(SaveMoeinRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber()), ReturnedState.SUCCESS_MSG,
                            nameof(SaveMoeinRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber()); ;

                    // Only rows for moeinGuid are read and removed, whatever MoeinGuid the items
                    // themselves carry.
                    var lst = await GetAllAsync(contextGuid, moeinGuid, null, token, tranName);
                    if (lst != null && lst.Any())
                        ret.AddReturnedValue(await RemoveAsync(contextGuid, moeinGuid, null, false, tryCount, token, tranName), ReturnedState.SUCCESS_MSG,
                          nameof(SaveMoeinRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());

                    if (ret.HasError == true)
                        return ret;
                    if (lstTafsilLevelGuid != null)
                        foreach (var item in lstTafsilLevelGuid)
                        {
                            // The repository gets the item object itself, under this method's
                            // tranName.
                            ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IMoeinTafsilGroupRelations.SaveAsync(item, tryCount, token, tranName), ReturnedState.SUCCESS_MSG,
                              nameof(SaveMoeinRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());
                            if (ret.HasError == true)
                                return ret;
                        }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(SaveMoeinRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());
            }
            finally
            {
                if (autoTran == true)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true, nameof(SaveMoeinRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber()), ReturnedState.SUCCESS_MSG, nameof(SaveMoeinRelationsAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());

                if (ClsCache.GetCache(contextGuid).BufferEnable == true && ClsCache.GetCache(contextGuid).Source != ENSource.ApplicationService)
                    Task.Run(() => MoeinBusiness.ResendNotSentsAsync(contextGuid, default));
            }
            return ret;
        }

        /// <summary>
        /// Removes relations matching moeinGuid, tafsilGroupGuid or both; the set methods call it
        /// with one side null. Called with a tranName it joins that transaction and only starts the
        /// background resend in finally.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid? moeinGuid = null, Guid? tafsilGroupGuid = null, bool awaitOnSemaphore = true, short tryCount = 10, CancellationToken token = default,
            string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Callers that already hold the static semaphore pass awaitOnSemaphore false here,
                // as the set methods do.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "MoineTafsilGroupRelationBusiness/RemoveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested == true)
                        return ret.AddErrorTokenIsCancelled("", "", nameof(RemoveAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());

                    if (autoTran == true)
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60_000, nameof(RemoveAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber()), ReturnedState.SUCCESS_MSG,
                            nameof(RemoveAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber()); ;
                    // The filters are passed to the repository unchanged, including any null side.
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IMoeinTafsilGroupRelations.RemoveAsync(moeinGuid, tafsilGroupGuid, tryCount, token, tranName), ReturnedState.SUCCESS_MSG,
                     nameof(RemoveAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(RemoveAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());
            }
            finally
            {
                if (autoTran == true)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true, nameof(RemoveAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber()), ReturnedState.SUCCESS_MSG, nameof(RemoveAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());

                // Same buffered resend as the set methods; it also runs when this is a nested call
                // from one of them, so one set operation can start it twice.
                if (ClsCache.GetCache(contextGuid).BufferEnable == true && ClsCache.GetCache(contextGuid).Source != ENSource.ApplicationService)
                    Task.Run(() => MoeinBusiness.ResendNotSentsAsync(contextGuid));
            }
            return ret;
        }

        /// <summary>
        /// Saves each relation through its own SaveAsync with awaitOnSemaphore true, so each item
        /// takes the semaphore separately. With an empty tranName each item gets its own
        /// transaction; with a name, all items share the caller's transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<MoeinTafsilGroupRelationsBusiness> list, short tryCount = 10, string tranName = "", CancellationToken token = default, Action<PacketParser.EventArgs.PercenteCompletedEventArgs> percentCompleted = null)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Holds the source whose token went to the previous progress callback; it is
                // cancelled before each new callback.
                var invokeToken = new CancellationTokenSource();
                var current = 0;
                // A null or empty list returns an empty result without taking the semaphore or
                // calling the callback.
                if (list == null || list.Any() == false)
                    return ret;

                foreach (var rel in list)
                {
                    // Adds a cancellation entry to ret; the token is also passed into SaveAsync
                    // below, which checks it again after acquiring the semaphore.
                    if (token.IsCancellationRequested == true)
                        ret.AddErrorTokenIsCancelled("", "", nameof(SaveRangeAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());
                    // The item's result is merged into ret and the loop continues, so one failing
                    // item does not stop the following saves.
                    ret.AddReturnedValue(await rel.SaveAsync(token, true, tryCount, tranName), ReturnedState.SUCCESS_MSG,
                        nameof(SaveRangeAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());
                    if (percentCompleted != null)
                    {
                        invokeToken?.Cancel();
                        // Each callback gets a fresh token that expires after 60 seconds or is
                        // cancelled when the next callback is issued.
                        invokeToken = new CancellationTokenSource(60_000);
                        var tkn = invokeToken.Token;
                        // current is incremented before the call, so for four items the callback
                        // receives (4, 1), (4, 2), (4, 3), (4, 4); list.Count() is enumerated
                        // again on every call.
                        percentCompleted(new PacketParser.EventArgs.PercenteCompletedEventArgs(list.Count(), ++current, "", tkn));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(SaveRangeAsync), AppTools.GetCurrentSourceFilePath(), AppTools.GetCurrentLineNumber());
            }
            return ret;
        }
    }
}
