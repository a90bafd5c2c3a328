/*
 * A shortcut record ties a form name and an operation name to a key code, a function text, a
 * cashier id, colours and enable/visibility flags, and can read, create, save and remove itself
 * through the per-context cache that ClsCache.GetCache returns. Saves and removals run inside a
 * transaction: when no transaction name is passed, the method opens one under a fresh Guid string
 * and hands ret.HasError to ClsCache.TransactionDestiny at the end. Saves from every instance and
 * context queue on one static semaphore, and the two single-record lookups queue on a second.
 * SaveRangeAsync calls SaveAsync item by item and raises progress reports.
 */
using EntityCache.Core;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.EventArgs;
using static PacketParser.Utilities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;

namespace EntityCache.Business.Accounting
{
    public class ShortCutBusiness : Serializable<ShortCutBusiness>, IShortCut, IHasContext
    {
        public Guid Guid { set; get; }
        public DateTime Modified { set; get; }
        public bool Status { set; get; } = true;

        /// <summary>
        /// نام فرم
        /// </summary>
        public string FormName { set; get; }
        /// <summary>
        /// نام عملیات
        /// </summary>
        public string Name { set; get; }
        /// <summary>
        /// کلید شرتکت
        /// </summary>
        public int ShortCutKey { set; get; }
        /// <summary>
        /// عملیات که می خواهیم انجام دهیم
        /// </summary>
        public string Func { set; get; }
        /// <summary>
        /// کاربر
        /// </summary>
        public Guid CashierGuid { set; get; }
        /// <summary>
        /// شرح
        /// </summary>
        public string Description { set; get; }
        /// <summary>
        /// رنگ زمینه
        /// </summary>
        public string BackColor { set; get; }
        /// <summary>
        /// رنگ متن
        /// </summary>
        public string ForeColor { set; get; }
        public string ImageSrc { set; get; }
        /// <summary>
        /// فعال
        /// </summary>
        public bool Enable { set; get; }
        /// <summary>
        /// نمایش
        /// </summary>
        public bool Visable { set; get; }
        /// <summary>
        /// ردیف
        /// </summary>
        public short SubItems { set; get; }
        //--------------------------------------------
        [JsonIgnore]
        public string ContextGuid { set; get; }
        /// <summary>
        /// Set to New by GenerateNewWithDefaultsAsync and carried through to the repository
        /// unchanged by the methods here.
        /// </summary>
        public EntityChangeSt ChangeStatus { get; set; }

        /// <summary>
        /// Static, so one save at a time across all instances and all contexts, entered through
        /// GaurdAsync in SaveAsync.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Starts with one free slot and allows at most ten; because each WaitAsync below is
        /// matched by exactly one Release, the count returns to one and the lookups run one at a
        /// time.
        /// </summary>
        private static SemaphoreSlim _connectionPoolSemaphore = new SemaphoreSlim(1, 10);

        /// <summary>
        /// The context key picks which cache and database manager every later instance call uses.
        /// </summary>
        public ShortCutBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Passes straight to the context's repository without touching either semaphore; status
        /// defaults to true.
        /// </summary>
        public static Task<IEnumerable<ShortCutBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ShortCut.GetAllAsync(status, token, tranName);
        }
        #region Persist
        /// <summary>
        /// ذخیره به صورت همزمان در بانک اطلاعاتی و کش مربوطه
        /// </summary>
        /// <param name="token"></param>
        /// <param name="awaitOnSemaphore"></param>
        /// <param name="tryCount"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // An empty or null name means this call owns the transaction; a supplied name joins
            // the caller's transaction, and settling it is left to the caller.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                // Waits on the shared save semaphore with a label, a 60 000 ms value and the
                // caller's token; the guard object is disposed when the using block ends.
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, nameof(ShortCutBusiness) + "/" + nameof(SaveAsync), 60 * 1000, token))
                {
                    // A cancelled token returns before any transaction is begun, so
                    // transactionHasBeenCreated is still false and finally settles nothing.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    //اگر تراکنشی نباید ایجاد شود و قبلا ایجاد شده باشد فقط همان استفاده خواهد شد
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    // Reached only if BeginTransactionAsync did not throw; if it threw, the flag
                    // stays false and TransactionDestiny is skipped.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ShortCut.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and folded into ret rather than rethrown, so callers must
                // check ret.HasError.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The collected error state decides how the owned transaction is settled, and its
                // result is merged into ret as well.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        /// <summary>
        /// Every item gets the same tranName; with the default empty name, each item opens and
        /// settles its own transaction. SaveAsync returns errors instead of throwing, so a failed
        /// item does not stop the loop.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ShortCutBusiness> lst, short tryCount = 10, string tranName = "", CancellationToken token = default, Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            CancellationTokenSource invokeToken = new CancellationTokenSource();
            try
            {
                // An empty or null list returns at once, but finally still sends one report with
                // total and current both 0.
                if (lst == null || !lst.Any())
                    return ret;
                int current = 0;
                foreach (ShortCutBusiness item in lst)
                {
                    // One-based count of items started, so the report after item 3 of 5 carries
                    // (5, 3, that item's Name).
                    current++;
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    ret.AddReturnedValue(await item.SaveAsync(token, true, tryCount, tranName));
                    if (percentCompleted != null)
                    {
                        // The token handed out with the previous report is cancelled before the
                        // next one is made, so each report's token ends at the next report or
                        // after 60000 ms.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        var tkn = invokeToken.Token;
                        // lst.Count() enumerates the list again for every report.
                        percentCompleted(new PercenteCompletedEventArgs(lst.Count(), current, item.Name, tkn));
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
                    // The final report has current equal to total and an empty name. It also runs
                    // after cancellation or an exception. Task.Run is not awaited, so the method
                    // can return before the callback runs.
                    Task.Run(() => percentCompleted(new PercenteCompletedEventArgs(lst?.Count() ?? 0, lst?.Count() ?? 0, "", invokeTkn)));
                }
            }
            return ret;
        }
        /// <summary>
        /// حذف موجودیت
        /// </summary>
        /// <param name="tryCount"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            // Unlike SaveAsync, removal does not wait on the save semaphore. The finally block
            // calls TransactionDestiny whenever autoTran is set, even if BeginTransactionAsync
            // threw.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // Only this instance's Guid is sent; the other fields play no part in removal.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ShortCut.RemoveAsync(Guid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        #endregion
        //--------------------------------------------------------------
        public static async Task<ShortCutBusiness> GenerateNewWithDefaultsAsync(string contextGuid, CancellationToken token = default)
        {
            ShortCutBusiness ret;
            try
            {
                ret = new ShortCutBusiness(contextGuid);
                // Local time, not UTC.
                ret.Modified = DateTime.Now;
                ret.ChangeStatus = EntityChangeSt.New;
                // Only Enable and Status are set to true; Visable keeps false and ShortCutKey
                // keeps 0 until the caller sets them.
                ret.Enable = true;
                ret.Status = true;
                ret.Guid = System.Guid.NewGuid();
                // If the current-cashier lookup throws, the error is logged and rethrown, unlike
                // SaveAsync, which returns errors in ret.
                ret.CashierGuid = (await CashierBusiness.GetCurrentCashierAsync(contextGuid, token)).Guid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return ret;
        }
        /// <summary>
        /// دریافت همزمان از آداپتر مربوطه
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static async Task<ShortCutBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            //برای اینکه استفاده از اتصالات بیش از ظرفیت منابع پشتیبان اتفاق نیوفتد
            bool semaphoreHasBeenTaken = false;
            try
            {
                // WaitAsync gets no token, so cancellation cannot end the wait; the token only
                // reaches the repository call.
                await _connectionPoolSemaphore.WaitAsync();
                // Set only after the slot is held, so finally releases only a slot this call
                // actually took.
                semaphoreHasBeenTaken = true;
                return await ClsCache.GetCache(contextGuid).CacheRepository.ShortCut.GetAsync(guid, token, tranName);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _connectionPoolSemaphore.Release();
            }
        }
        /// <summary>
        /// دریافت همزمان از آداپتر مربوطه
        /// </summary>
        /// <param name="formName"></param>
        /// <param name="name"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static async Task<ShortCutBusiness> GetAsync(string contextGuid, string formName, string name, CancellationToken token = default, string tranName = "")
        {
            //برای اینکه استفاده از اتصالات بیش از ظرفیت منابع پشتیبان اتفاق نیوفتد
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _connectionPoolSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;
                // Looks the record up by form name and operation name instead of by Guid, behind
                // the same one-at-a-time throttle.
                return await ClsCache.GetCache(contextGuid).CacheRepository.ShortCut.GetAsync(formName, name, token, tranName);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _connectionPoolSemaphore.Release();
            }
        }
    }
}
