/*
 * Holds one header record with a list of detail entries, validates it, and saves it to or removes
 * it from the cache repository of a given context. The static query methods and `RemoveAsync` pick
 * that repository by the context id passed in; `SaveAsync` uses the instance's `ContextGuid`.
 * Saves and removes take a class-wide semaphore, and when no transaction name is supplied they
 * begin their own transaction and close it through `ClsCache.TransactionDestiny`. Detail entries
 * are collected through the add and remove methods before saving, and `CheckValidation` rejects a
 * header with no detail entries.
 */
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using Newtonsoft.Json;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public class TafsilSelectedBusiness : Serializable<TafsilSelectedBusiness>, ITafsilSelected, IHasContext
    {
        /// <summary>
        /// Backing list for the detail entries; it stays null until an entry is added or `DetList`
        /// is read.
        /// </summary>
        private List<TafsilSelectedDetListBusiness> _detList;

        #region ClassEventAndConstructor


        public TafsilSelectedBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #endregion ClassEventAndConstructor

        #region Queryable

        public static async Task<List<TafsilSelectedBusiness>> GetAllAsync(string contextGuid, string title,string desc, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.ITafsilSelectedList.GetAllAsync(title, desc,token, tranName);
        }
        public static async Task<IEnumerable<TafsilSelectedBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.ITafsilSelectedList.GetAllAsync(token, tranName);
        }
        public static async Task<TafsilSelectedBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.ITafsilSelectedList.GetAsync(guid, token, tranName);
        }

        #endregion Queryable

        #region SaveRemove
        /// <summary>
        /// Runs under the shared semaphore: begin transaction if owned, validate, save through the
        /// repository, then settle the owned transaction from `ret.HasError`.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // An empty `tranName` means this call owns the transaction and gives it a fresh Guid
            // name; a supplied name means the caller's transaction is joined and left open.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // The `using` disposes the guard when the try block exits, so the semaphore scope
                // covers the transaction start and the repository save.
                using var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "TafsilSelectedListBusiness/SaveAsync", 60 * 1000, token);
               
                if (dis.Token.IsCancellationRequested)
                {
                    // Returning here leaves `transactionHasBeenCreated` false, so the finally
                    // block settles no transaction.
                    return ret.AddErrorTokenIsCancelled();
                }
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(CheckValidation());
                // Validation problems are thrown here and caught below, which skips the repository
                // save and leaves `ret` in error for the finally block.
                ret.throwExceptionIfError();
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ITafsilSelectedList.SaveAsync(this, tryCount, token, tranName));
                
                
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        

        /// <summary>
        /// Saves items one by one through `SaveAsync` with the same `tranName`; with an empty name
        /// each item gets its own transaction. `SaveAsync` catches its own errors, so one failing
        /// item does not stop the rest, and all results are merged into `ret`.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TafsilSelectedBusiness> list, short tryCount = 10, string tranName = "",
            CancellationToken token = default, Action<PercenteCompletedEventArgs> percentCompleted = null)
        {

            var ret = new ReturnedSaveFuncInfo();
            CancellationTokenSource invokeToken = new CancellationTokenSource();
            try
            {
                // A null or empty list returns at once, but the finally block still runs, so a
                // progress callback is still sent once with 0 of 0.
                if (!(list?.Any() ?? false)) return ret;
                int current = 0;
                foreach (var item in list)
                {
                    current++;
                    ret.AddReturnedValue(await item.SaveAsync(token, true, tryCount, tranName));
                    if (percentCompleted != null)
                    {
                        // Cancels the token handed to the previous progress call before creating a
                        // new 60 * 1000 timeout source for this one.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60 * 1000);
                        var invokeTkn = invokeToken.Token;
                        // `list.Count()` is evaluated on every item, so a lazily built sequence is
                        // enumerated again for each progress report.
                        percentCompleted(new PercenteCompletedEventArgs(list.Count(), current, item.Title, invokeTkn));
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
                    invokeToken = new CancellationTokenSource(60 * 1000);
                    var invokeTkn = invokeToken.Token;
                    // The final report (count of count, empty title) runs on the thread pool and
                    // is not awaited, so it may arrive after this method has returned.
                    _ = Task.Run(() => { percentCompleted(new PercenteCompletedEventArgs(list?.Count() ?? 0, list?.Count() ?? 0, "", invokeTkn)); });
                }
            }

            return ret;
        }
        /// <summary>
        /// Static with a count of 1, so saves and removes of every instance and every context share
        /// one gate.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Collects every problem instead of stopping at the first, so one result can carry the
        /// Guid, title and detail-list messages together.
        /// </summary>
        private ReturnedSaveFuncInfo CheckValidation()
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (Guid == System.Guid.Empty)
                    ret.AddReturnedValue(ReturnedState.HaveProblem, "خطای Guid  تهی");
                if (string.IsNullOrEmpty(Title))
                    ret.AddReturnedValue(ReturnedState.HaveProblem, "عنوان را پر کنید");
                // `DetList` drops null entries before counting, so a list holding only nulls also
                // fails here.
                if (DetList == null || DetList.Count < 1)
                    ret.AddReturnedValue(ReturnedState.HaveProblem, "لیست بدون شخص نمی تواند ثبت شود");

                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }


        }

        /// <summary>
        /// Uses `CancellationToken.None` for the semaphore wait and the repository call. The
        /// finally block settles the owned transaction whenever `autoTran` is true, including the
        /// cancelled return that happens before `BeginTransactionAsync`.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid,Guid guid, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);

            
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                CancellationToken token=CancellationToken.None;
                using var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "TafsilSelectedBusiness/RemoveAsync", 60 * 1000, token);


                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ITafsilSelectedList.RemoveAsync(guid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }

            return ret;
        }
        #endregion SaveRemove

        #region Property



        [JsonIgnore]
        public int SubItem
        {
            // Counts through `DetList`, so null entries are excluded and a null backing list gives
            // 0.
            get { return DetList?.Count ?? 0; }
        }

        #endregion Property

        #region ModelProperty
        public DateTime Modified { get; set; }
        /// <summary>
        /// Starts as a fresh Guid, so the empty-Guid check in `CheckValidation` fails only when it
        /// is set to `Guid.Empty` explicitly.
        /// </summary>
        public System.Guid Guid { get; set; } = System.Guid.NewGuid();
        public bool Status { get; set; } = true;
        public string Code { get; set; } = "";
        public string Title { get; set; } = "";
        public string Description { get; set; } = "";
        public short? Type { get; set; } = null;
        public Guid UGuid { get; set; }
        #endregion ModelProperty

        #region DetailModelProperty

        /// <summary>
        /// Every read replaces `_detList` with a new null-free copy, or an empty list when it was
        /// null. A list returned earlier is therefore a snapshot that later add, remove or clear
        /// calls do not change.
        /// </summary>
        public IReadOnlyList<TafsilSelectedDetListBusiness> DetList { get => _detList = _detList?.Where(p=>p!=null)?.ToList()??new List<TafsilSelectedDetListBusiness>(); }

        #endregion DetailModelProperty
 
        #region UsedProperty

        public string ContextGuid { get; set; }
        public EntityChangeSt ChangeStatus { get; set; } = default;
        [JsonIgnore]
        public bool IsChecked { get; set; }

        #endregion UsedProperty

        #region DetList

        /// <summary>
        /// Remove item from the detail list
        /// </summary>
        /// <param name="item">can be null if guid is entered</param>
        /// <param name="guid">can be null if item is entered</param>
        public void RemoveFromDetListAsync(TafsilSelectedDetListBusiness item = null, Guid? guid = null)
        {
            using var jmon = new JaegerMonitor(nameof(RemoveFromDetListAsync));
            try
            {
                // A non-null `item` takes precedence and `guid` is ignored. Only the first entry
                // with a matching Guid is removed, and with both arguments null nothing happens.
                if (item != null)
                {
                    var find = _detList?.FirstOrDefault(p => p.Guid == item.Guid);

                    if (find != null)
                        _detList.Remove(find);
                }
                else
                {
                    if (guid != null)
                    {
                        var find = _detList?.FirstOrDefault(p => p.Guid == guid);

                        if (find != null)
                            _detList.Remove(find);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }



        public async Task<ReturnedSaveFuncInfo> AddToDetListAsync(TafsilSelectedDetListBusiness item)
        {
            using var jmon = new JaegerMonitor(nameof(AddToDetListAsync));
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (item == null)
                    return res;
                if (item.Guid == Guid.Empty)
                    item.Guid = Guid.NewGuid();
                if (_detList == null)
                    _detList = new List<TafsilSelectedDetListBusiness>();

                // Adds only if no existing entry shares the Guid or the HGuid. For example, if an
                // entry with HGuid H is present, a new item with another Guid but HGuid H is
                // skipped silently and an empty result is returned.
                if (_detList.All(p => p.Guid != item.Guid && p.HGuid != item.HGuid))
                {
                    // Links the entry to this header by copying the header's Guid into it.
                    item.MasterGuid = Guid;
                    _detList.Add(item);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Errors are returned in the result here, whereas `AddRangeToDetListAsync`
                // rethrows them.
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Unlike `AddToDetListAsync`, this performs no duplicate check and assigns no Guid to
        /// entries with an empty one; every entry is appended as given.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> AddRangeToDetListAsync(List<TafsilSelectedDetListBusiness> detList)
        {
            using var jmon = new JaegerMonitor(nameof(AddRangeToDetListAsync));
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (detList == null || detList.Count <= 0)
                    return res;
                if (_detList == null)
                    _detList = new List<TafsilSelectedDetListBusiness>();

                foreach (var item in detList)
                {
                    // A null entry in `detList` throws here; that exception is rethrown, and
                    // entries processed before it keep the new `MasterGuid` while none are
                    // appended.
                    item.MasterGuid = Guid;
                }

                _detList.AddRange(detList);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return res;
        }

        public void DetListClear()
        {
            // Empties the existing list in place; a null backing list stays null until the next
            // add or `DetList` read.
            _detList?.Clear();
        }

        #endregion
    }
}
