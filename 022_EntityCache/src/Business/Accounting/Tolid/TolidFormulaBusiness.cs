/*
 * Manages one Tolid formula and its three lists: an export OrderBusiness built as DocDorost, a
 * Mavad OrderBusiness built as DocEslah, and an in-memory list of hazine entries. The two orders
 * are created lazily on first use and then cached for the object's lifetime. Saving passes through
 * a per-instance semaphore, opens its own transaction when no name is given, validates, then
 * writes through the context's TolidFormula cache repository. Removal follows the same transaction
 * pattern without the semaphore or validation. Static helpers load formulas and save a batch while
 * reporting progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Tolid.Base;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;

namespace EntityCache.Business.Accounting.Tolid
{
    public class TolidFormulaBusiness : BaseTolidBusiness
    {
        #region Properties

        /// <summary>
        /// Cached export order; null until GetExportListAsync or AddExportListAsync first builds
        /// it. ClearExportList reads it but never creates it.
        /// </summary>
        private OrderBusiness _listExport;
        public override async Task<OrderBusiness> GetExportListAsync(EnSystem system, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // Once the order exists it is returned as is, so system, tranName and token only
                // matter on the call that builds it.
                if (_listExport != null)
                {
                    return _listExport;
                }

                // If creation throws, the field is never assigned and stays null, so the next call
                // tries again; the exception is logged and rethrown.
                _listExport = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system, Document.DocDorost, ENSource.User, null, "", null, true, true, tranName, token);
                
                return _listExport;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Cached Mavad order; besides GetMavadListAsync, RemoveFromListMavadAsync also creates it
        /// when it is still null.
        /// </summary>
        private OrderBusiness _listMavad;
        public override async Task<OrderBusiness> GetMavadListAsync(EnSystem system, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (_listMavad != null)
                {
                    return _listMavad;
                }

                // Same lazy pattern as the export order but built as DocEslah; later calls return
                // this instance whatever system they pass.
                _listMavad = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system, Document.DocEslah, ENSource.User, null, "", null, true, true, tranName, token);

                return _listMavad;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Backing store for hazine entries; AddHazineListAsync only ever puts
        /// TolidFormulaHazineBusiness instances in it.
        /// </summary>
        private List<TolidFormulaHazineBusiness> _listHazine;
        
        /// <summary>
        /// Creates the list on first read and strips null entries on every read, then returns the
        /// live list typed as read-only, so later adds and removes show through a reference a
        /// caller already holds.
        /// </summary>
        public override IReadOnlyList<IBaseHazineBusiness> HazineList
        {
            get
            {
                if (_listHazine == null) _listHazine = new List<TolidFormulaHazineBusiness>();
                this._listHazine.RemoveAll(p => p == null);
                return _listHazine;
            }
        }

        /// <summary>
        /// Both default to an empty string rather than null; Title is the text passed to the
        /// progress callback in SaveRangeAsync.
        /// </summary>
        public string Title { get; set; } = "";
        public string Description { get; set; } = "";

        #endregion

        #region SemaphoreSlims

        /// <summary>
        /// Allows one SaveAsync at a time for this instance; other instances each have their own
        /// semaphore.
        /// </summary>
        private SemaphoreSlim _databaseSemaphore = new(1, 1);

        #endregion
        
        #region Constructor

        public TolidFormulaBusiness(string contextGuid) : base(contextGuid)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Thin pass-throughs to the TolidFormula repository of the cache for the given context; no
        /// state of this class is touched.
        /// </summary>
        public static Task<IEnumerable<TolidFormulaBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return
                ClsCache.GetCache(contextGuid).CacheRepository.TolidFormula.GetAllAsync(token, tranName); // NoGuidRepository
        }

        public static Task<TolidFormulaBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.TolidFormula.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// With no tranName, the method opens a transaction under a fresh Guid name and finishes it
        /// in finally; with a tranName, the caller owns both the begin and the end.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                        .AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.None);
                // Removal is keyed by this object's Guid; an exception is logged and added to the
                // result instead of being thrown.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                    .CacheRepository.TolidFormula.RemoveAsync(Guid, tryCount, token, tranName), ReturnedState.None);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // TransactionDestiny receives ret.HasError, so how the transaction ends follows
                // from whether any step recorded an error.
                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true),
                        ReturnedState.None);
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // Holds the instance semaphore until the method exits; if the guard reports a
                // cancelled token, the method returns before any transaction is opened.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore,
                    $"{nameof(TolidFormulaBusiness)}/{nameof(SaveAsync)}", token: token);
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                        .AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.None);
                // Set right after the begin step, whether or not this method opened the
                // transaction; finally checks it together with autoTran, so an early return on
                // cancellation skips TransactionDestiny.
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await CheckValidationAsync(system, false, token, tranName),
                    ReturnedState.None);
                // A validation error stops the method before the repository save, but finally
                // still runs TransactionDestiny with HasError true.
                if (ret.HasError) return ret;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                    .CacheRepository.TolidFormula.SaveAsync(this, tryCount, token, tranName), ReturnedState.None);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(
                        await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true),
                        ReturnedState.None);
            }

            return ret;
        }

        /// <summary>
        /// Hrm skips the base checks and returns an empty result. For other systems the base
        /// results are merged in, and a thrown exception is logged and stored in the result rather
        /// than rethrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool isDeleteAction, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if(system == EnSystem.Hrm) return res;
                res.AddReturnedValue(await base.CheckValidationAsync(system, isDeleteAction, token, tranName), ReturnedState.None);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }


        /// <summary>
        /// Builds the export order if needed, then hands AddDetList a new List copy of lstObjects
        /// together with clearDets; a ThreadAbortException is swallowed silently.
        /// </summary>
        public override async Task AddExportListAsync(EnSystem system, IEnumerable<OrderDetailBusiness> lstObjects, bool clearDets = false, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null list is ignored. Like the other list methods, failures here are logged
                // and rethrown.
                if (lstObjects == null) return;
                (await GetExportListAsync(system, tranName, token)).AddDetList(new List<OrderDetailBusiness>(lstObjects), clearDets, system, token);
            }
            catch (ThreadAbortException) { }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Mirrors AddExportListAsync against the Mavad order: null input returns at once, the
        /// input is copied into a new List, and ThreadAbortException is swallowed.
        /// </summary>
        public override async Task AddMavadListAsync(EnSystem system, IEnumerable<OrderDetailBusiness> lstObjects, bool clearDets = false, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (lstObjects == null) return;
                (await GetMavadListAsync(system, tranName, token)).AddDetList(new List<OrderDetailBusiness>(lstObjects), clearDets, system, token);
            }
            catch (ThreadAbortException) { }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Runs synchronously despite the Task return type. Each non-null entry gets this formula's
        /// Guid as MasterGuid and replaces any entry with the same Guid, so adding A, then B, then
        /// a new A leaves the list as B, A.
        /// </summary>
        public override Task AddHazineListAsync(IEnumerable<IBaseHazineBusiness> lstObjects, EnSystem system, CancellationToken token = default)
        {
            try
            {
                // Null or empty input returns a completed task and changes nothing.
                if (lstObjects == null || !lstObjects.Any()) { return Task.CompletedTask; }
                foreach (var obj in lstObjects)
                {
                    if (obj == null) continue;
                    // MasterGuid is assigned before the cast, so an entry of a different type is
                    // stamped before the cast throws, and entries added earlier in the loop stay
                    // in the list.
                    obj.MasterGuid = Guid;

                    if (this._listHazine == null) this._listHazine = new List<TolidFormulaHazineBusiness>();
                    var fi = this._listHazine.FirstOrDefault(q => q.Guid == obj.Guid);
                    if (fi != null) this._listHazine.Remove(fi);
                    // Every entry must be a TolidFormulaHazineBusiness; any other implementation
                    // throws InvalidCastException, which is logged and rethrown.
                    this._listHazine.Add((TolidFormulaHazineBusiness)obj);

                    // Only the Inventory system raises the change event here, and it raises it
                    // once per added entry.
                    if (system == EnSystem.Inventory)
                        RaiseEventAsync(token);
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Looks up a Mavad row by Guid and disposes it instead of removing it from ListKala here,
        /// then raises the change event; an unknown Guid returns without raising it.
        /// </summary>
        public override async Task RemoveFromListMavadAsync(EnSystem system, Guid guid, CancellationToken token = default)
        {
            // The monitor is disposed when the method exits, so it spans the whole call, including
            // the awaits.
            using var monitor = new JaegerMonitor(nameof(RemoveFromListMavadAsync));
            try
            {
                // Creates the Mavad order with an empty tranName if it does not exist yet, so the
                // lookup always has a ListKala to search.
                if(_listMavad == null) _listMavad = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system, Document.DocEslah, ENSource.User, null, "", null, true, true, "", token);
                var fi = _listMavad.ListKala.FirstOrDefault(p => p.Guid == guid);
                if (fi == null)
                    return;
                fi.Dispose();
                await RaiseEventAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Unlike the Mavad removal, this takes the entry out of _listHazine directly; the event is
        /// raised only when a matching Guid was found.
        /// </summary>
        public override async Task RemoveFromListHazineAsync(Guid guid, CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor(nameof(RemoveFromListHazineAsync));
            try
            {
                if (this._listHazine == null) this._listHazine = new List<TolidFormulaHazineBusiness>();

                var fi = this._listHazine.FirstOrDefault(p => p.Guid == guid);
                if (fi == null)
                    return;
                this._listHazine.Remove(fi);
                await RaiseEventAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Disposes every row of the export order without creating the order; a null order or a
        /// null ListKala returns quietly.
        /// </summary>
        public void ClearExportList()
        {
            try
            {
                // ToList takes a snapshot first, so the loop is unaffected even if disposing a row
                // changes ListKala.
                var dets = this._listExport?.ListKala?.ToList();
                if (dets == null) return;
                foreach (var det in dets)
                    det.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Forwards a sum-change notification to RaiseEventAsync without a cancellation token.
        /// </summary>
        private Task _listExport_OnSumChanged(object arg1, EventArgs arg2)
        {
            return RaiseEventAsync();
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Delegates to the repository's GetAllByProductAsync with prdGuid and returns its list
        /// unchanged.
        /// </summary>
        public static Task<List<TolidFormulaBusiness>> GetAllByExportPrdGuidAsync(string contextGuid, Guid prdGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.TolidFormula.GetAllByProductAsync(prdGuid, token, tranName);
        }
        
        /// <summary>
        /// Saves each formula in turn. SaveAsync is called without a tranName, so every item gets
        /// its own automatic transaction: items saved before a failure or cancellation stay saved,
        /// and later items still run after one fails. Errors from all items are merged into one
        /// result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, IEnumerable<TolidFormulaBusiness> lst, Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            var invokeToken = new CancellationTokenSource();
            try
            {
                // Null or empty input returns at once, but finally still sends a last report of
                // (0, 0, "") when a callback is given.
                if (!(lst?.Any() == true))
                    return ret;
                var current = 0;
                foreach (var item in lst)
                {
                    // current is counted before the save, so with 3 items the reports are (3, 1,
                    // first title), (3, 2, second title), (3, 3, third title).
                    current++;
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    ret.AddReturnedValue(await item.SaveAsync(system, token), ReturnedState.None);
                    if (percentCompleted != null)
                    {
                        // Each report cancels the previous token source and gives the callback a
                        // new token that expires after one minute; lst.Count() re-enumerates the
                        // sequence for every report.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                        percentCompleted(new PercenteCompletedEventArgs(lst.Count(), current, item.Title,
                            invokeToken.Token));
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
                // Runs on every exit, including errors and cancellation, and reports completion as
                // (count, count, "") on a thread-pool task that is not awaited, so the method can
                // return before the callback runs.
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                    var invokeTkn = invokeToken.Token;
                    Task.Run(() => percentCompleted(new PercenteCompletedEventArgs(lst?.Count() ?? 0,
                        lst?.Count() ?? 0, "", invokeTkn)));
                }
            }

            return ret;
        }

        #endregion
    }
}
