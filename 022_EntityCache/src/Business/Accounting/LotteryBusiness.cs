/*
 * Holds a lottery ticket record for one cache context and moves it between callers and that
 * context's lottery repository. Reads go to the repository by filter or by Guid. The search
 * overload also filters the repository result in memory against computed display strings, then
 * sorts it. SaveRangeAsync drives SaveAsync item by item and can report progress. SaveAsync and
 * RemoveAsync both open a transaction when no name is given and settle it in finally from the
 * errors collected; SaveAsync is also serialized by a semaphore shared by the whole class.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using EntityCache.Core;
using PacketParser.EventArgs;

namespace EntityCache.Business.Accounting
{
    public class LotteryBusiness : Serializable<LotteryBusiness>, ILottery, IHasGuid, IHasContext
    {
        

        /// <summary>
        /// کلید اصلی
        /// </summary>
        public Guid Guid { get ; set; }
        /// <summary>
        /// The interface status is true only for Loser; every other LotteryStatus value reports
        /// false.
        /// </summary>
        bool IHasStatus.Status { get => Status == LotteryStatus.Loser; }
        /// <summary>
        /// انتخاب طرف حساب
        /// </summary>
        public Guid TafsilGuid { get; set; }

        /// <summary>
        /// فکت صندوق
        /// </summary>
        public Guid CashierGuid { get; set; }

        /// <summary>
        /// پرداخت
        /// </summary>
        public Guid? PardakhtGuid { get; set; }

        /// <summary>
        /// تاریخ
        /// </summary>
        public DateTime DateM { get; set; }


        /// <summary>
        /// وضعیت بلیط
        /// </summary>
        public LotteryStatus Status { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// These three display strings are recomputed from DateM and Status on each read. The
        /// search overload matches tokens against them.
        /// </summary>
        public string DateSh { get => PacketParser.Calendar.MiladiToShamsi(DateM); }
        public string StatusName { get => PacketParser.Utilities.GetDisplay(Status); }
        public string Time { get => DateM.ToLongTimeString(); }
        /// <summary>
        /// Defaults to the moment the instance is constructed.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public string ContextGuid { get; set; }

        public LotteryBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;

        }
        /// <summary>
        /// Static with a count of 1: only one SaveAsync at a time across all instances of this
        /// class.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public static Task<IEnumerable<LotteryBusiness>> GetAllAsync(string contextGuid, LotteryStatus status, DateTime date1, DateTime date2, Guid cusGuid, CancellationToken token = default, string tranName = "")
           => ClsCache.GetCache(contextGuid).CacheRepository.LotteryRepository.GetAllAsync(status, date1, date2, cusGuid, token, tranName);
        public static async Task<List<LotteryBusiness>> GetAllAsync(string contextGuid, string search, CancellationToken token, LotteryStatus status, DateTime date1, DateTime date2, Guid cusGuid)
        {
            using (var monitor = new JaegerMonitor($"{nameof(GetAllAsync)}", timeout: PacketParser.Utilities.GlobalTimeout))
                try
                {
                    // A null search becomes empty, so no usable tokens come out and the full list
                    // is only sorted.
                    if (string.IsNullOrEmpty(search))
                        search = "";
                    var list = await GetAllAsync(contextGuid, status, date1, date2, cusGuid, token);
                    // The delimiters cover whitespace, slashes and common punctuation, including
                    // the Persian question mark and comma, so the search text breaks into word
                    // tokens.
                    var tokens = PacketParser.Text.SplitString(search, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                    if (tokens?.Count > 0)
                    {
                        foreach (var item in tokens)
                            if (!string.IsNullOrEmpty(item) && item.Trim() != "")
                                list = list.Where(x => x.DateSh.Contains(item) || x.Time.Contains(item) || x.StatusName.Contains(item) || (x.Description?.Contains(item) ?? false))?.ToList();

                    }
                    // The sort compares the Shamsi date strings as text, not as dates.
                    list = list?.OrderBy(o => o.DateSh)?.ToList();
                    // A cancelled token yields null rather than a partial list.
                    return token.IsCancellationRequested ? ((List<LotteryBusiness>)null) : list?.ToList();
                }
                catch (OperationCanceledException ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return new List<LotteryBusiness>();
                }

        }
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default,
          string tranName = "")
        {
            // Unlike SaveAsync, this method takes no semaphore and keeps no creation flag. When it
            // owns the transaction, finally settles it even if beginning the transaction threw.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();


            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.LotteryRepository.RemoveAsync(Guid, tryCount, token, tranName));


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");


                ret.AddReturnedValue(ex);

            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }

            return ret;
        }
        public static async Task<LotteryBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {

            return await ClsCache.GetCache(contextGuid).CacheRepository.LotteryRepository.GetAsync(guid, token, tranName);
        }
       
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync( IEnumerable<LotteryBusiness> lst,  bool send2server, Priority priority = Priority.Normal, short tryCount = 10, string tranName = "", CancellationToken token = default, Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Each progress report gets its own token source, limited by the global timeout.
                // The previous source is cancelled before the next report, so a handler still
                // holding an earlier token sees it cancelled.
                CancellationTokenSource invokeToken = new CancellationTokenSource();
                var current = 0;
                if (lst == null || !lst.Any())
                    return ret;
                foreach (var item in lst)
                {
                    current++;
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // Same transaction rule as the item loop elsewhere: an empty tranName gives
                    // each item its own transaction, while a set name puts all items in the
                    // caller's one.
                    ret.AddReturnedValue(await item.SaveAsync(token,true, tryCount, tranName));


                    if (percentCompleted != null)
                    {
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(PacketParser.Utilities.GlobalTimeout);
                        // current is counted from 1 at report time, so three items give reports of
                        // (3,1), (3,2) and (3,3), each with that item's date text. lst.Count()
                        // enumerates the sequence again on every report.
                        percentCompleted.Invoke(new PercenteCompletedEventArgs(lst.Count(), current, item.DateSh, invokeToken.Token));

                    }

                }
                return ret;


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token,
          bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // An empty tranName makes this call the transaction owner, under a fresh Guid name.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;

            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{nameof(LotteryBusiness)}/{nameof(SaveAsync)}", PacketParser.Utilities.GlobalTimeout, token))
                {
                    // If the guard token is cancelled, the method returns before any transaction
                    // begins and the creation flag stays false.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.LotteryRepository.SaveAsync(this, tryCount, token, tranName));


                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

                ret.AddReturnedValue(ex);

            }
            finally
            {
                // Settling happens only when the context has a cache with a non-null
                // DatabaseManager and the transaction was begun inside the guard.
                if (autoTran && ClsCache.GetCache(ContextGuid)?.DatabaseManager!=null && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));



            }


            return ret;
        }
    }
}
