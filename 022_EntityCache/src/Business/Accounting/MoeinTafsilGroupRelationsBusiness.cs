/*
 * Stores links between a Moein and a tafsil group for one context and passes every read and write
 * to the repository that ClsCache.GetCache(contextGuid) returns. Each write runs the same steps.
 * It makes a transaction name if none was given and takes the shared one-slot semaphore through
 * GaurdAsync. It begins a transaction only when it made the name itself, then calls the repository
 * and folds results or exceptions into a ReturnedSaveFuncInfo. In finally it hands that
 * transaction and ret.HasError to ClsCache.TransactionDestiny. The replace methods call
 * RemoveAsync and the repository inside their own transaction and semaphore hold.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public class MoeinTafsilGroupRelationsBusiness : IMoeinTafsilGroupRelations, IHasContext
    {
        #region Properties

        public Guid MoeinGuid { get; set; }
        public Guid TafsilGroupGuid { get; set; }
        /// <summary>
        /// Picks which ClsCache instance SaveAsync works against; the static methods take the
        /// context as a parameter instead.
        /// </summary>
        public string ContextGuid { get; set; }
        /// <summary>
        /// Relations get level H unless set, and the Guid-list replace methods never set it, so the
        /// rows they create keep this default.
        /// </summary>
        public EnMoeinTafsilRelationLevel Level { get; set; } = EnMoeinTafsilRelationLevel.H;

        #endregion Properties



        #region Constructors

        /// <summary>
        /// The relation's Guids are set afterwards through the properties; only the context is
        /// required up front.
        /// </summary>
        public MoeinTafsilGroupRelationsBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion Constructors

        /// <summary>
        /// Static with a single slot, so every write through this class is serialised across all
        /// instances and all contexts that share this process.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        #region Functions

        /// <summary>
        /// Reads straight from the repository with no semaphore or transaction of its own; the
        /// replace methods pass their tranName so the read runs inside the transaction they opened.
        /// </summary>
        public static Task<IEnumerable<MoeinTafsilGroupRelationsBusiness>> GetAllAsync(string contextGuid, Guid? moeinGuid, Guid? tafsilGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IMoeinTafsilGroupRelations.GetAllAsync(moeinGuid, tafsilGuid, token, tranName);
        }

        /// <summary>
        /// A non-empty tranName means the caller owns the transaction: nothing is begun here and
        /// TransactionDestiny is not called, so the caller must settle it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            // Stays false if the guard throws, or if the call returns on cancellation before this
            // point. This keeps finally from settling a transaction that was never begun.
            var transactionHasBeenCreated = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "MoineTafsilGroupRelationBusiness/SaveAsync", 60000, token))
                {
                    // Returning here still disposes the guard through the using block, and finally
                    // runs with the flag still false.
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    }
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IMoeinTafsilGroupRelations.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and added to ret instead of being rethrown, so
                // ret.HasError is what tells TransactionDestiny how the call ended.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    // The outcome of settling the transaction is merged into the same result the
                    // caller receives.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
            }
            return ret;
        }

        /// <summary>
        /// Replaces all relations of one Moein. For example, existing {A,B} with list {B,
        /// Guid.Empty, C}: every row for the Moein is removed, B and C are saved, Empty is skipped,
        /// and the Moein ends with {B,C}.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveMoeinRelationsAsync(string contextGuid, Guid moeinGuid, List<Guid> lstTafsilLevelGuid, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = null, CancellationToken token = default(CancellationToken))
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "MoineTafsilGroupRelationBusiness/SaveRelationAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    }
                    // The existing rows are read first so RemoveAsync is skipped when the Moein
                    // has no relations yet.
                    var records = await GetAllAsync(contextGuid, moeinGuid, null, token, tranName);

                    if (records != null && records.Any())
                    {
                        // Passes false for awaitOnSemaphore while this method already holds the
                        // one-slot semaphore. The same tranName keeps RemoveAsync from opening or
                        // settling its own transaction.
                        ret.AddReturnedValue(await RemoveAsync(contextGuid, moeinGuid, null, false, tryCount, token, tranName));
                    }
                    // On a failed remove this returns before any insert; finally still runs and
                    // TransactionDestiny receives HasError true.
                    if (ret.HasError)
                    {
                        return ret;
                    }
                    // A null list leaves the Moein with no relations after the remove.
                    if (lstTafsilLevelGuid != null)
                    {
                        foreach (var lv in lstTafsilLevelGuid)
                        {
                            if (lv != Guid.Empty)
                            {
                                var instance = new MoeinTafsilGroupRelationsBusiness(contextGuid)
                                {
                                    MoeinGuid = moeinGuid,
                                    TafsilGroupGuid = lv
                                };
                                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IMoeinTafsilGroupRelations.SaveAsync(instance, tryCount, token, tranName));
                                // Stops at the first failing save. Rows already saved in this
                                // transaction are left to TransactionDestiny, which then gets
                                // HasError true.
                                if (ret.HasError)
                                {
                                    return ret;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
                }
                // Runs after every call whatever its outcome. It is not awaited, so failures of
                // ResendNotSentsAsync never reach ret. RemoveAsync, when called from here, makes
                // the same check, so one replace can start it twice.
                if (ClsCache.GetCache(contextGuid).BufferEnable && ClsCache.GetCache(contextGuid).Source != ENSource.CacheManager)
                {
                    Task.Run(() => MoeinBusiness.ResendNotSentsAsync(contextGuid));
                }
            }
            return ret;
        }

        /// <summary>
        /// Mirror of the Moein replace: removes every relation of one tafsil group, then saves one
        /// row per non-empty Moein Guid in the list.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveTafsilRelationsAsync(string contextGuid, Guid tafsilGroupGuid, List<Guid> lstMoeinGuid, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = null, CancellationToken token = default(CancellationToken))
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            // Holds the last checkpoint reached and is logged as "#Line_n" in catch. An exception
            // thrown by the repository save logs "#Line_8"; one thrown while removing logs
            // "#Line_3".
            int line = 0;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "MoineTafsilGroupRelationBusiness/SaveRelationAsync", 60000, token))
                {
                    line = 1;
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    }
                    line = 2;
                    var records = await GetAllAsync(contextGuid, null, tafsilGroupGuid, token, tranName);
                    line = 3;
                    if (records != null && records.Any())
                    {
                        ret.AddReturnedValue(await RemoveAsync(contextGuid, null, tafsilGroupGuid, false, tryCount, token, tranName));
                    }
                    line = 4;
                    if (ret.HasError)
                    {
                        return ret;
                    }
                    line = 5;
                    if (lstMoeinGuid != null)
                    {
                        foreach (var lv in lstMoeinGuid)
                        {
                            line = 6;
                            if (lv != Guid.Empty)
                            {
                                line = 7;
                                var instance = new MoeinTafsilGroupRelationsBusiness(contextGuid)
                                {
                                    MoeinGuid = lv,
                                    TafsilGroupGuid = tafsilGroupGuid
                                };
                                line = 8;
                                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IMoeinTafsilGroupRelations.SaveAsync(instance, tryCount, token, tranName));
                                line = 9;
                                if (ret.HasError)
                                {
                                    return ret;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "#Line_" + line);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
                }
                if (ClsCache.GetCache(contextGuid).BufferEnable && ClsCache.GetCache(contextGuid).Source != ENSource.CacheManager)
                {
                    Task.Run(() => MoeinBusiness.ResendNotSentsAsync(contextGuid));
                }
            }
            return ret;
        }

        /// <summary>
        /// Removal uses the moeinGuid parameter, but the items are saved exactly as given. Their
        /// own MoeinGuid, TafsilGroupGuid and Level are kept, and there is no Guid.Empty filter.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveMoeinRelationsAsync(string contextGuid, Guid moeinGuid, List<MoeinTafsilGroupRelationsBusiness> lstTafsilLevelGuid, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = null, CancellationToken token = default(CancellationToken))
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "MoineTafsilGroupRelationBusiness/SaveRelationAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    }
                    var records = await GetAllAsync(contextGuid, moeinGuid, null, token, tranName);

                    if (records != null && records.Any())
                    {
                        ret.AddReturnedValue(await RemoveAsync(contextGuid, moeinGuid, null, false, tryCount, token, tranName));
                    }
                    if (ret.HasError)
                    {
                        return ret;
                    }
                    if (lstTafsilLevelGuid != null)
                    {
                        foreach (var lv in lstTafsilLevelGuid)
                        {
                            ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IMoeinTafsilGroupRelations.SaveAsync(lv, tryCount, token, tranName));
                            if (ret.HasError)
                            {
                                return ret;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
                }
                if (ClsCache.GetCache(contextGuid).BufferEnable && ClsCache.GetCache(contextGuid).Source != ENSource.CacheManager)
                {
                    Task.Run(() => MoeinBusiness.ResendNotSentsAsync(contextGuid));
                }
            }
            return ret;
        }

        /// <summary>
        /// Both filters go to the repository unchanged. awaitOnSemaphore defaults to true, so
        /// callers already holding the semaphore must pass false, as the replace methods do.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid? moeinGuid = null, Guid? tafsilGroupGuid = null, bool awaitOnSemaphore = true, short tryCount = 10, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "MoineTafsilGroupRelationBusiness/RemoveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    }
                    // The repository result is added to ret so that a failed delete sets HasError
                    // before finally settles an owned transaction.
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IMoeinTafsilGroupRelations.RemoveAsync(moeinGuid, tafsilGroupGuid, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
                }
                if (ClsCache.GetCache(contextGuid).BufferEnable && ClsCache.GetCache(contextGuid).Source != ENSource.CacheManager)
                {
                    Task.Run(() => MoeinBusiness.ResendNotSentsAsync(contextGuid));
                }
            }
            return ret;
        }

        /// <summary>
        /// Saves each item through its own SaveAsync, which waits on the semaphore per item. With
        /// an empty tranName every item gets its own transaction, so earlier items stay saved when
        /// a later one fails.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<MoeinTafsilGroupRelationsBusiness> list, short tryCount = 10, string tranName = "", CancellationToken token = default, Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            // Each progress report carries a token that lasts 60 seconds; the token from the
            // previous report is cancelled when the next one is issued.
            var invokeToken = new CancellationTokenSource();
            try
            {
                var current = 0;
                // A null or empty list returns at once, but finally still sends a final report of
                // 0 of 0 when a callback is given.
                if (list == null || !list.Any())
                {
                    return ret;
                }
                foreach (var item in list)
                {
                    current++;
                    if (token.IsCancellationRequested)
                    {
                        ret.AddErrorTokenIsCancelled();
                    }
                    // Results from every item accumulate in one ret, so a single failed item marks
                    // the whole range as having errors.
                    ret.AddReturnedValue(await item.SaveAsync(token, true, tryCount, tranName));
                    if (percentCompleted != null)
                    {
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        var invokeTkn = invokeToken.Token;
                        // Progress is reported synchronously after each item. With three items the
                        // callback sees (3,1), (3,2), (3,3), and list.Count() enumerates the list
                        // again on each report.
                        percentCompleted(new PercenteCompletedEventArgs(list.Count(), current, "", invokeTkn));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    var invokeTkn = invokeToken.Token;
                    // The closing report runs on a background task and is not awaited. With three
                    // items it repeats (3,3); with a null list it reports (0,0) through the
                    // null-conditional counts.
                    Task.Run(() => percentCompleted(new PercenteCompletedEventArgs(list?.Count() ?? 0, list?.Count() ?? 0, "", invokeTkn)));
                }
            }
            return ret;
        }

        #endregion Functions
    }
}
