/*
 * Validates and persists account groups through a per-context cache looked up by ContextGuid,
 * whose repository does the actual reads and writes. Static methods fetch, number, remove and
 * bulk-save groups, while instance methods validate and save one group. SaveAsync runs in a fixed
 * order: it takes a semaphore shared by every instance, opens a transaction when the caller gave
 * no transaction name, runs CheckValidationAsync, and only then writes. The transaction is closed
 * in a finally block with the accumulated error flag. SaveRangeAsync drives SaveAsync item by item
 * and reports progress.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Filters.Hotel;
using static PacketParser.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// Implements the group contract plus the guid, modified, status and context interfaces, and
    /// can be serialized through the Serializable base.
    /// </summary>
    public class HesabGroupBusiness : PacketParser.Entities.Serializable<HesabGroupBusiness>, IHesabGroup, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext
    {
        /// <summary>
        /// Static, so one permit is shared by all instances and all contexts; it admits a single
        /// SaveAsync body at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public Guid Guid { get; set; }

        /// <summary>
        /// Initialised to the local time at construction, not at save time.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        /// <summary>Stored totals of the group (number of its accounts and their balance).</summary>
        public int Count { get; set; }
        public decimal Sum { get; set; }

        public int Code { get; set; }

        public string Name { get; set; } = "";

        [System.ComponentModel.DefaultValue(true)]
        public bool Status { get; set; } = true;

        /// <summary>
        /// If TypeGuid is left empty and the type lookup returns null, both sides of the check in
        /// CheckValidationAsync are Guid.Empty, so no type error is raised.
        /// </summary>
        public Guid TypeGuid { get; set; } = Guid.Empty;

        /// <summary>
        /// Selects which ClsCache, and so which repository and database manager, every call on this
        /// instance uses.
        /// </summary>
        public string ContextGuid { get; set; }

        public HesabGroupBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;

        }

        /// <summary>
        /// Forwards to the repository; the next free code is scoped by account type.
        /// </summary>
        public static System.Threading.Tasks.Task<int> GetNextCodeHesabGroupAsync(string contextGuid, Guid typeGuid,
            System.Threading.CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IHesabGroup.GetNextCodeHesabGroupAsync(typeGuid, token, tranName);

        }

        public static System.Threading.Tasks.Task<IEnumerable<Coding.ReportsT.HesabGroupReportBusiness>> GetAllAsync(string contextGuid,
            HesabGroupFilter filter, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IHesabGroup.GetAllAsync(filter, token, tranName);

        }

        /// <summary>
        /// Collects every problem into one result rather than stopping at the first. An exception,
        /// including one from a lookup, is logged and recorded as an error instead of propagating.
        /// </summary>
        public async System.Threading.Tasks.Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (this.Guid == Guid.Empty)
                    ret.AddError(system, "گروه با Guid خالی قابل ثبت نمیباشد.", "Guid");
                var type = await HesabTypeBusiness.GetAsync(this.ContextGuid, TypeGuid, token);
                var kol = await KolBusiness.GetAllAsync(this.ContextGuid, null, token, true, Guid);
                // Passes only when the lookup found a type with the same Guid. Example: TypeGuid X
                // with no such type gives empty != X, which is an error.
                if ((type?.Guid ?? Guid.Empty) != this.TypeGuid)
                    ret.AddError(system, $"نوع حساب با شناسه ({this.TypeGuid}) در جدول نوع های حساب یافت نشد.");
                // Name and code uniqueness and the code range are enforced only for the خزانه
                // system and only for active groups.
                if (system == EnSystem.خزانه && this.Status)
                {
                    // Status keeps its default of true here, so only active groups are compared
                    // against.
                    var lst = await HesabGroupBusiness.GetAllAsync(this.ContextGuid);
                    if (string.IsNullOrEmpty(this.Name))
                    {
                        ret.AddError("لطفا نام را وارد کنید");
                    }

                    // SingleOrDefault throws when more than one stored group shares the name or
                    // code; the catch then records that exception as the error.
                    var name = lst.SingleOrDefault(q => q.Name == this.Name);
                    var code = lst.SingleOrDefault(q => q.Code == this.Code);
                    // Codes from 1000 upward are rejected. Example: 999 passes and 1000 fails. A
                    // code of 0 or below skips this check.
                    if (this.Code > 0 && this.Code >= 1000)
                    {
                        ret.AddError(" ثبت گروه حساب با کد بیشتر از سه کارکتر امکان پذیر نیست");
                    }
                    // Matching its own stored record is allowed, so re-saving an existing group
                    // with its unchanged name or code is not a duplicate.
                    if (name != null && name.Guid != this.Guid)
                    {
                        ret.AddError("نام تکراری است ");
                    }
                    if (code != null && code.Guid != this.Guid)
                    {
                        ret.AddError("کد تکراری است ");
                    }
                }
                // In every system, a group cannot be set inactive while the Kol lookup for this
                // Guid still returns rows.
                if (kol.Count() > 0 && !Status)
                {
                    ret.AddError("این گروه حساب داری زیر مجموعه می باشد امکان حذف وجود ندارد");
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Unlike the report overload, status defaults to true, so callers get only active groups
        /// unless they pass null or false.
        /// </summary>
        public static Task<IEnumerable<HesabGroupBusiness>> GetAllAsync(string contextGuid, Guid? hesabTypeGuid = null, Boolean? status = true,
            System.Threading.CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IHesabGroup.GetAllAsync(hesabTypeGuid, status, token, tranName);
        }

        /// <summary>
        /// Calls the repository directly and runs no validation, so the subordinate-Kol check in
        /// CheckValidationAsync does not apply here.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid guid, short tryCount = 10,
            System.Threading.CancellationToken token = default, string tranName = "")
        {
            // An empty tranName means this call owns the transaction: it creates a fresh name,
            // begins the transaction and closes it in finally. A supplied name leaves both steps
            // to the caller.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IHesabGroup.RemoveAsync(guid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                {
                    // TransactionDestiny receives HasError, so its handling of the transaction
                    // depends on whether any error, including a caught exception, was recorded.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid,
                        tranName, ret.HasError));
                }
            }
            return ret;
        }

        public static HesabGroupBusiness Get(string contextGuid, Guid guid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            // An empty Guid returns null without touching the cache. GetAsync below has no such
            // check.
            return guid == Guid.Empty ? null : ClsCache.GetCache(contextGuid).CacheRepository.IHesabGroup.Get(guid, token, tranName);
        }
        public static Task<HesabGroupBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IHesabGroup.GetAsync(guid, token, tranName);
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, System.Threading.CancellationToken token = default(System.Threading.CancellationToken), bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // The 60000 value and the label are passed to GaurdAsync. When awaitOnSemaphore is
                // false, that flag is forwarded as well.
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "HesabGroupBusiness/SaveAsync",
                    60000, token))
                {
                    // Returning here leaves transactionHasBeenCreated false, so finally does not
                    // try to close a transaction that was never begun.
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    }

                    // Set even when the caller owns the transaction; finally also tests autoTran,
                    // so only owned transactions are closed.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await CheckValidationAsync(system, token));
                    // For خزانه, validation errors are returned as a result. For other systems,
                    // throwExceptionIfError raises them, and the catch logs them and records them.
                    // Either way HasError is true before finally runs.
                    if (system == EnSystem.خزانه && ret.HasError)
                    {
                        return ret;
                    }
                    ret.throwExceptionIfError();
                    ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).CacheRepository.IHesabGroup.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid,
                        tranName, ret.HasError));
                }
            }
            return ret;
        }

        /// <summary>
        /// Saves items one after another through SaveAsync, so each item queues on the shared
        /// semaphore. With an empty tranName, each item opens and closes its own transaction, and
        /// one failing item does not undo earlier ones.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token,
            IEnumerable<HesabGroupBusiness> lstHesabsList, short tryCount = 10, string tranName = "",
            System.Action<PacketParser.EventArgs.PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            CancellationTokenSource invokeToken = new CancellationTokenSource();
            try
            {
                // A null or empty list returns an empty result, with no progress callback because
                // finally is never reached.
                if (!(lstHesabsList?.Any() == true)) return ret;
                var current = 0;
                foreach (var item in lstHesabsList)
                {
                    current++;
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // Errors from one item are accumulated and the loop continues with the next
                    // item.
                    ret.AddReturnedValue(await item.SaveAsync(system, token, tryCount: tryCount, tranName: tranName));
                    if (percentCompleted != null)
                    {
                        // Cancels the token handed to the previous progress callback before
                        // issuing a new one, so only the latest callback holds a live token.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        var invokeTkn = invokeToken.Token;
                        // Count() re-enumerates the list on every item. Example: for 4 items, the
                        // callbacks report 1 through 4 of 4.
                        percentCompleted.Invoke(new PacketParser.EventArgs.PercenteCompletedEventArgs(lstHesabsList.Count(), current, item.Name, invokeTkn));
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    var invokeTkn = invokeToken.Token;
                    // The final full-completion report is queued with Task.Run and not awaited.
                    // The method may return before the callback runs, and the callback's
                    // exceptions do not reach ret.
                    var task = System.Threading.Tasks.Task.Run(() =>
                    {
                        percentCompleted(new PacketParser.EventArgs.PercenteCompletedEventArgs(lstHesabsList?.Count() ?? 0, lstHesabsList?.Count() ?? 0, "", invokeTkn));
                    });
                }
            }
            return ret;
        }
    }
}
