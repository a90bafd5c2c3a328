/*
 * Holds a named, titled selection of product groups as a list of detail items and saves, loads and
 * removes it through the cache repository chosen by ContextGuid. Add and remove calls edit a
 * private detail list in place, and DetList hands out a copy of it with null entries dropped.
 * SaveAsync and the static RemoveAsync share one static semaphore, so only one save or removal of
 * this type runs at a time across every instance. Each of them opens its own transaction when no
 * transaction name is passed and hands the outcome to ClsCache.TransactionDestiny at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Selection;
using Serilog;

namespace EntityCache.Business.Accounting.Selection.ProductGroup
{
    public class PrdGroupSelectedListBusiness :  IPrdGroupSelected
    {
        #region Constructors

        /// <summary>
        /// Every new instance starts with ChangeStatus Edited, and Guid stays empty until the
        /// caller sets it, which CheckValidation reports as an error.
        /// </summary>
        public PrdGroupSelectedListBusiness(string contextGuid)
        {
   
            ContextGuid = contextGuid;
            ChangeStatus = EntityChangeSt.Edited;
        }

        #endregion

        #region Implementation of IHasGuid

        public Guid Guid { get; set; }

        #endregion

        #region Implementation of IPrdGroupSelected

        public string Code { get; set; }
        public string Title { get; set; }
        public Guid CashierGuid { get; set; }
        public string Description { get; set; }

        #endregion
        #region Implementation of IHasContext

        public string ContextGuid { get; set; }

        #endregion

        #region Implementation of IHasModified

        public DateTime Modified { get; set; }

        #endregion

        #region Implementation of IHasStatus

        public bool Status { get; set; }

            #endregion

        public EntityChangeSt ChangeStatus { get; set; }

        #region Implementation of IPrdGroupSelected

        /// <summary>
        /// Counts through DetList, so null entries are not counted; JsonIgnore keeps this derived
        /// count out of JSON output.
        /// </summary>
        [JsonIgnore]
        public int SubItem => DetList?.Count ?? 0;

        /// <summary>
        /// Each read rebuilds the backing list without null entries and stores it back, so after
        /// the first read _detList is never null. For example, a list of [a, null, b] becomes [a,
        /// b] and SubItem gives 2; with nothing added, an empty list is returned.
        /// </summary>
        public IReadOnlyList<PrdGroupSelectedDetListBusiness> DetList => _detList = _detList?.Where(p => p != null)?.ToList() ??
                                                                                    new List<PrdGroupSelectedDetListBusiness>();

        /// <summary>
        /// Stays null until the first add or the first read of DetList.
        /// </summary>
        private List<PrdGroupSelectedDetListBusiness> _detList;

        public void RemoveFromDetList(PrdGroupSelectedDetListBusiness item = null, Guid? guid = null)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // When both arguments are given, item wins and guid is ignored; a match is by
                    // Guid only, and only the first match is removed.
                    if (item != null)
                    {
                        var oldItem = _detList?.FirstOrDefault(p => p.Guid == item.Guid);
                        if (oldItem != null)
                            _detList.Remove(oldItem);
                    }
                    else if (guid != null)
                    {
                        var oldItem = _detList?.FirstOrDefault(p => p.Guid == guid);
                        if (oldItem != null)
                            _detList.Remove(oldItem);
                    }
                }
                catch (Exception e)
                {
                    // Errors are logged and then rethrown, so callers still see the exception.
                    Log.Error(e, "");
                    throw;
                }
            }
        }

        public void AddToDetList(PrdGroupSelectedDetListBusiness item)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (item == null){return;}
                    // The item gets a fresh Guid so that the duplicate check below has an identity
                    // to compare.
                    if (item.Guid == Guid.Empty)
                        item.Guid = Guid.NewGuid();

                    if (_detList == null) _detList = new List<PrdGroupSelectedDetListBusiness>();

                    // The item is skipped unless it differs from every existing entry in both Guid
                    // and group. For example, with an entry in group G1, a new item with a new
                    // Guid but group G1 is silently not added.
                    if (_detList.All(p => p.Guid != item.Guid && p.GetGroupGuid() != item.GetGroupGuid()))
                    {
                        // MasterGuid takes the value Guid has at this moment; if Guid is set
                        // later, items added earlier keep the older value.
                        item.MasterGuid = Guid;
                        _detList.Add(item);
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Unlike AddToDetList, this adds every item as given, without the duplicate check and
        /// without assigning empty Guids.
        /// </summary>
        public void AddRangeToDetList(List<PrdGroupSelectedDetListBusiness> detList)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // A null or empty list leaves the backing list untouched.
                    if (detList == null || detList.Count <= 0) return;
                    if (_detList == null) _detList = new List<PrdGroupSelectedDetListBusiness>();
                    foreach (var prdGroupSelectedDetListBusiness in detList)
                    {
                        prdGroupSelectedDetListBusiness.MasterGuid =
                            Guid;
                    }

                    _detList.AddRange(detList);
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
            }
        }

        public static Task<IEnumerable<PrdGroupSelectedListBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ProductGroupSelected.GetAllAsync(token, tranName);
        }
        /// <summary>
        /// Static, so it is shared by SaveAsync and RemoveAsync across all instances of this class.
        /// </summary>
        private static readonly SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // An empty tranName means this call owns the transaction: it creates the name, begins
            // the transaction and settles it in finally.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "PrdGroupSelectedListBusiness/SaveAsync", 60000, token))
                {
                    // On cancellation it returns before any transaction is begun, so the flag
                    // stays false and finally does nothing.
                    if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager
                            .BeginTransactionAsync(tranName));
                    transactionHasBeenCreated = true;
                    // Validation errors are only collected here; the repository save on the next
                    // line still runs, and the errors count toward HasError at the end.
                    ret.AddReturnedValue(CheckValidation(system));
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ProductGroupSelected.SaveAsync(
                            this, tryCount, token, tranName));
                }
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Errors from validation, the save or a caught exception all feed ret.HasError,
                // which is passed along with the transaction name.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        /// <summary>
        /// Runs all three checks and collects every failure rather than stopping at the first one.
        /// </summary>
        private ReturnedSaveFuncInfo CheckValidation(EnSystem system)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Guid == Guid.Empty)
                    ret.AddError(system, "خطای Guid  تهی", "Guid");
                if (string.IsNullOrEmpty(Title))
                    ret.AddError(system, "عنوان را پر کنید");
                if (DetList == null || DetList.Count < 1)
                    ret.AddError(system, "لیست بدون گروه کالا نمی تواند ثبت شود");
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                ret.AddReturnedValue(e);
            }
            return ret;
        }
        #endregion

        public static Task<PrdGroupSelectedListBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ProductGroupSelected.GetAsync(guid, token, tranName);
        }

        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid guid, bool awaitOnSemaphore = true, 
            short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A fresh default token is used, so callers have no way to cancel this removal.
                var token=new CancellationToken();
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "PrdGroupSelectedListBusiness/RemoveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager
                            .BeginTransactionAsync(tranName));
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ProductGroupSelected.RemoveAsync(
                            guid, tryCount, token, tranName));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Runs whenever this call owns the transaction name, with the errors collected so
                // far.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }
    }
}
