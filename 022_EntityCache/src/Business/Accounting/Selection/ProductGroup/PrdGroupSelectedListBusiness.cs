/*
 * Manages a named selection of product groups together with its detail rows. Callers edit the
 * detail list in memory through the add and remove methods. SaveAsync then validates the header
 * and detail rows and writes them through the context's ProductGroupSelected repository. Saves and
 * removals go through one class-wide semaphore. When the caller passes no transaction name, each
 * of them opens its own transaction and hands its outcome to ClsCache.TransactionDestiny.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Selection;
using EntityCache.Business.Core;
using EntityCache.Core;
using Newtonsoft.Json;
using Serilog;

namespace EntityCache.Business.Accounting.Selection.ProductGroup
{
    public class PrdGroupSelectedListBusiness : IPrdGroupSelected, IHasContext
    {
        #region private property
        /// <summary>
        /// This is static with one slot, so every instance and the static RemoveAsync share it.
        /// Save and remove calls in this process wait on the same lock.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        private List<PrdGroupSelectedDetListBusiness> _detList;
        #endregion

        #region IHasGuid
        public Guid Guid { set; get; }
        #endregion

        #region IPrdGroupSelected

        public string Code { get; set; }

        public string Title { get; set; }

        public Guid CashierGuid { get; set; }
        #endregion IPrdGroupSelected

        #region PrdGroupSelectedListSaveBusiness


        public string Description { set; get; }
        #endregion

        #region IHasContext
        public string ContextGuid { get; set; }
        #endregion

        #region IHasModified
        public DateTime Modified { get; set; }
        #endregion

        #region IHasStatus
        public bool Status { get; set; }

        public EntityChangeSt ChangeStatus { get; set; }
        #endregion

        #region dis of PrdGroupSelectedListSaveBusiness
        [JsonIgnore]
        public int SubItem
        {
            get
            {
                // Reading DetList here also rebuilds the backing list, so this getter allocates.
                return DetList?.Count ?? 0;
            }
        }

        /// <summary>
        /// Each read replaces _detList with a fresh copy without null entries, or with an empty
        /// list when it was null. After any read, _detList is non-null.
        /// </summary>
        public IReadOnlyList<PrdGroupSelectedDetListBusiness> DetList => _detList = _detList?.Where(p => p != null).ToList() ?? new List<PrdGroupSelectedDetListBusiness>();
        #endregion
        
        #region ctor
        public PrdGroupSelectedListBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            ChangeStatus = EntityChangeSt.New;
        }
        #endregion



        #region RemoveFromDetList
        /// <summary>
        /// The item argument takes precedence over guid. Only the first entry with a matching Guid
        /// is removed. If no match is found, or both arguments are null, nothing changes.
        /// </summary>
        public void RemoveFromDetList(PrdGroupSelectedDetListBusiness item = null, Guid? guid = null)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (item != null)
                    {
                        var tmp = _detList?.FirstOrDefault(p => p.Guid == item.Guid);
                        if (tmp != null)
                            this._detList.Remove(tmp);
                    }
                    else if (guid != null)
                    {
                        var tmp = _detList?.FirstOrDefault(p => p.Guid == guid);
                        if (tmp != null)
                            this._detList.Remove(tmp);
                    }
                }
                catch (Exception exp)
                {
                    Log.Error(exp, "");
                    throw;
                }
            }
        }
        #endregion

        #region AddToDetList
        public void AddToDetList(PrdGroupSelectedDetListBusiness item)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (item == null)
                        return;
                    // The caller's item is mutated here, so it keeps the generated Guid even if it
                    // is rejected below.
                    if (item.Guid == Guid.Empty)
                        item.Guid = Guid.NewGuid();
                    if (_detList == null)
                        _detList = new List<PrdGroupSelectedDetListBusiness>();
                    // The item is rejected if any existing entry has the same Guid or the same
                    // group Guid. For example, an existing row {A, G1} blocks a new {B, G1}.
                    // Duplicates are dropped silently.
                    if (_detList.All(p => p.Guid != item.Guid && p.GetGroupGuid() != item.GetGroupGuid()))
                    {
                        // The master link copies this.Guid at add time. If the header's Guid
                        // changes later, rows already added keep the old value.
                        item.MasterGuid = this.Guid;
                        _detList.Add(item);
                    }
                }
                catch (Exception exp)
                {
                    Log.Error(exp, "");
                    throw;
                }
            }
        }
        #endregion

        #region AddRangeToDetList
        /// <summary>
        /// Unlike AddToDetList, this assigns no missing Guids and skips duplicate checks. Every
        /// element gets MasterGuid set and is appended as given.
        /// </summary>
        public void AddRangeToDetList( List<PrdGroupSelectedDetListBusiness> detList)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (detList == null || detList.Count <= 0)
                        return;
                    if (_detList == null)
                        _detList = new List<PrdGroupSelectedDetListBusiness>();
                    foreach (var prdGroupSelectedDetListBusiness in detList)
                    {
                        prdGroupSelectedDetListBusiness.MasterGuid = this.Guid;
                    }
                    _detList.AddRange(detList);
                }
                catch (Exception exp)
                {
                    Log.Error(exp, "");
                    throw;
                }
            }
        }
        #endregion

        #region GetAllAsync
        public static Task<IEnumerable<PrdGroupSelectedListBusiness>> GetAllAsync(string contextGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return  ClsCache.GetCache(contextGuid).CacheRepository.ProductGroupSelected.GetAllAsync(token, tranName);
        }
        #endregion

        #region SaveAsync

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // An empty tranName means this call owns the transaction. A new Guid string names it,
            // and the finally block settles it.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // The disposable from GaurdAsync is released when this block ends. That happens
                // after the repository save, so the save runs while the guard is held.
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "PrdGroupSelectedListBusiness/SaveAsync", 60000, token))
                {
                    // This returns before any transaction starts, so transactionHasBeenCreated
                    // stays false and the finally block does not settle anything.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                        ret.AddReturnedValue(
                            await ClsCache.GetCache(ContextGuid)
                                .AccDatabaseManager.BeginTransactionAsync(tranName));
                    // This is set after the begin attempt whatever its outcome, so a failed begin
                    // still reaches TransactionDestiny with the error flag set.
                    transactionHasBeenCreated = true;


                    // Validation errors are added to ret. This makes ret.HasError true for the
                    // TransactionDestiny call, even though the repository save below still runs.
                    ret.AddReturnedValue(CheckValidation(system));
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(ContextGuid).CacheRepository.ProductGroupSelected.SaveAsync(this, tryCount,
                            token, tranName));
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            finally
            {
                // Both conditions are required: a caller-supplied transaction is left to its
                // owner, and an early cancellation return opened nothing.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        /// This requires a non-empty Guid, a non-empty Title and at least one detail row. Reading
        /// DetList also strips null rows from the backing list before it is counted.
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
                if (DetList == null||DetList.Count<1)
                    ret.AddError(system, "لیست بدون گروه کالا نمی تواند ثبت شود");
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }

            return ret;
        }
        #endregion

        #region GetAsync
        public static Task<PrdGroupSelectedListBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ProductGroupSelected.GetAsync(guid, token, tranName);
        }
        #endregion

        #region RemoveAsync
        /// <summary>
        /// This is static and works by Guid alone. It shares the save path's semaphore and its
        /// automatic transaction handling.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid guid, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {

            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A fresh default token can never be cancelled, so this method has no way for
                // callers to cancel it.
                var token = new CancellationToken();
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "PrdGroupSelectedListBusiness/RemoveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                        ret.AddReturnedValue(
                            await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ProductGroupSelected.RemoveAsync(guid, tryCount, token, tranName));
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            finally
            {
                // Unlike SaveAsync, there is no flag tracking whether begin ran. Whenever this
                // call owns the transaction, TransactionDestiny is called with the collected error
                // state.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        #endregion

    }
}
