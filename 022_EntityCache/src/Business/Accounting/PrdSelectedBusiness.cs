/*
 * Keeps a selected-products header with its detail rows in memory, validates it and saves or
 * removes it through the context's cache repository. The detail list is changed only through the
 * add and remove methods, and each added row is stamped with this header's Guid as its MasterGuid.
 * The save and remove paths wait on one semaphore shared by every instance. When no transaction
 * name is given, they open their own transaction and pass the error state to
 * ClsCache.TransactionDestiny at the end. SaveRangeAsync runs SaveAsync item by item and reports
 * progress through an optional callback.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Entities.Interfaces.Accounting;

namespace EntityCache.Business.Accounting
{
    public class PrdSelectedBusiness : IPrdSelected, PacketParser.Entities.Interfaces.IHasContext
    {
        public DateTime Modified { get; set; }
        [JsonIgnore]
        public int SubItem => DetList?.Count ?? 0;
        public short? Type { get; set; }
        public Guid UserGuid { get; set; }
        #region DetList
        List<PrdSelectedDetListBusiness> _detList;
        /// <summary>
        /// Each read replaces _detList with a new list that holds only the non-null rows, or with
        /// an empty list when it was null, so the returned reference changes on every read.
        /// </summary>
        public IReadOnlyList<PrdSelectedDetListBusiness> DetList { get { return _detList = _detList?.Where(p => p is not null)?.ToList() ?? new(); } }
        #endregion
        public string ContextGuid { get; set; }
        public EntityChangeSt ChangeStatus { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public bool Status { get; set; } = true;
        public string Code { get; set; } = "";
        public string Title { get; set; } = "";
        public string Description { get; set; } = "";
        public PrdSelectedBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Looks rows up by Guid, and a given item takes precedence over the guid argument; only
        /// the first match is removed, and a call where both arguments are null does nothing.
        /// </summary>
        public void RemoveFromDetList(PrdSelectedDetListBusiness item = null, Guid? guid = default)
        {
            using var monitor = new JaegerMonitor();

            try
            {

                if (item != null)
                {
                    var i = _detList?.FirstOrDefault(p => p.Guid == item.Guid);
                    if (i != null)
                        _detList.Remove(i);
                }
                else if (guid != null)
                {
                    var i = _detList?.FirstOrDefault(p => p.Guid == guid);
                    if (i != null)
                        _detList.Remove(i);
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public void AddToDetList(PrdSelectedDetListBusiness item)
        {
            using var monitor = new JaegerMonitor();

            try
            {

                if (item == null)
                    return;
                // A row with an empty Guid gets a new one before the duplicate check, so it can
                // never clash on an empty Guid.
                if (item.Guid == Guid.Empty)
                {
                    item.Guid = Guid.NewGuid();
                }
                _detList ??= new();

                // A row is added only if no existing row shares its Guid or its product guid. For
                // example, if a row for product P1 exists, a new row with another Guid but product
                // P1 is skipped without notice.
                if (_detList.All(p => p.Guid != item.Guid && p.GetPrdGuid() != item.GetPrdGuid()))
                {
                    item.MasterGuid = Guid;
                    _detList.Add(item);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Unlike AddToDetList, this method runs no duplicate or empty-Guid check; it only stamps
        /// each row's MasterGuid before appending all of them.
        /// </summary>
        public void AddRangeToDetList(List<PrdSelectedDetListBusiness> detList)
        {
            using var monitor = new JaegerMonitor();

            try
            {

                if (detList == null || detList.Count <= 0)
                    return;
                _detList ??= new();
                foreach (var prdSelectedDet in detList)
                {
                    prdSelectedDet.MasterGuid = Guid;
                }
                _detList.AddRange(detList);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Static, so it allows one save or remove at a time across all instances of this class.
        /// </summary>
        static readonly SemaphoreSlim _databaseSemaphore = new(1, 1);

        #region Get

        /// <summary>
        /// Both getters hand the call straight to the context's cached repository for this entity.
        /// </summary>
        public static Task<IEnumerable<PrdSelectedBusiness>> GetAllAsync(string contextGuid, string title = "", string description = "", CancellationToken token = default, string tranName = "")
        {

            return ClsCache.GetCache(contextGuid).CacheRepository.IPrdSelectedList.GetAllAsync(title, description, token: token, tranName: tranName);
        }

        public static Task<PrdSelectedBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {

            return ClsCache.GetCache(contextGuid).CacheRepository.IPrdSelectedList.GetAsync(guid: guid, token: token, tranName: tranName);
        }
        #endregion Get

        #region Save

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // An empty tranName means this call owns the transaction; otherwise the caller's
            // transaction is used and left for the caller to settle.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {

                // A cancelled token makes the method return before any transaction is opened.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "PrdSelectedListBusiness/" + nameof(SaveAsync), token: token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager
                            .BeginTransactionAsync(tranName), ReturnedState.NotSet);
                    // Set only after the begin call, so an early return or an exception before it
                    // skips the TransactionDestiny call in finally.
                    transactionHasBeenCreated = true;
                    // Validation errors go into ret and stop the repository save.
                    // TransactionDestiny then gets HasError as true.
                    ret.AddReturnedValue(CheckValidation(system));
                    if (ret.HasError)
                        return ret;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdSelectedList.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs even after an early return on validation errors, which is how a failed
                // validation reaches TransactionDestiny.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true), ReturnedState.NotSet);
            }
            return ret;
        }

        /// <summary>
        /// All three checks run, so several errors can come back together; an exception is also
        /// recorded in the result rather than thrown.
        /// </summary>
        private ReturnedSaveFuncInfo CheckValidation(EnSystem system)
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (Guid == Guid.Empty)
                    ret.AddError(system, "خطای Guid  تهی", nameof(Guid));

                if (string.IsNullOrEmpty(Title))
                    ret.AddError(system, "عنوان را پر کنید");

                // The count is taken through DetList, so null rows do not count toward the one-row
                // minimum.
                if (DetList is null || DetList.Count < 1)
                    ret.AddError(system, "لیست بدون کالا نمی تواند ثبت شود");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;

        }

        #endregion Save

        #region Remove

        /// <summary>
        /// Follows the same transaction and semaphore pattern as SaveAsync, but without validation.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid guid, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {

            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                // A new default token is never cancelled, so this operation cannot be cancelled by
                // the caller.
                var token = new CancellationToken();
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "PrdSelectedListBusiness/" + nameof(RemoveAsync), token: token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager
                            .BeginTransactionAsync(tranName), ReturnedState.NotSet);

                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IPrdSelectedList.RemoveAsync(guid, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Unlike SaveAsync, no creation flag is checked here, so an owned transaction is
                // settled whenever autoTran holds.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true), ReturnedState.NotSet);
            }

            return ret;
        }

        #endregion Remove

        #region Range

        /// <summary>
        /// Saves the items one by one with the same tranName; when it is empty, each SaveAsync
        /// opens and settles its own transaction. A failed item does not stop the loop, and its
        /// errors add up in ret.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, IEnumerable<PrdSelectedBusiness> list, bool send2server, Priority priority = Priority.High, short tryCount = 10, string tranName = "", CancellationToken token = default, Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            var invokeToken = new CancellationTokenSource();

            try
            {
                if (list?.Any() != true)
                    return ret;
                var current = 0;
                foreach (var item in list)
                {
                    current++;
                    // Cancellation stops the loop, but items already saved stay saved.
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    ret.AddReturnedValue(await item.SaveAsync(system, token, tryCount: tryCount, tranName: tranName));
                    if (percentCompleted != null)
                    {
                        // Cancels the token handed to the previous callback before a new one with
                        // a 60-second timeout is made.
                        invokeToken?.Cancel();

                        invokeToken = new CancellationTokenSource(60000);
                        var tkn = invokeToken.Token;

                        // With three items, the callback gets (3,1), (3,2) and (3,3) with each
                        // item's title.
                        percentCompleted(new PercenteCompletedEventArgs(list.Count(), current, item.Title, tkn));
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
                // This final report comes after the loop ends, returns early or fails.
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    var invokeTkn = invokeToken.Token;
                    // Runs on the thread pool without being awaited and reports the total as both
                    // count and current with an empty title, so three items give (3,3,"").
                    _ = Task.Run(() => percentCompleted(new PercenteCompletedEventArgs(list?.Count() ?? 0, list?.Count() ?? 0, "", invokeTkn)));
                }
            }
            return ret;
        }

        #endregion  Range
    }
}
