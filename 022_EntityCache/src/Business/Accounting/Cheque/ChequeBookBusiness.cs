/*
 * Cheque book entity keyed by serial number and bank, whose static reads, single saves, range
 * saves and removal are all routed to the per-context cache repository. Every write follows the
 * same pattern: an empty tranName makes the method own a newly named transaction, which its
 * finally block settles through ClsCache.TransactionDestiny with the collected error state. Only
 * the instance SaveAsync takes the class-wide semaphore. The list overload of SaveRangeAsync calls
 * it once per item and reports progress to an optional callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Entities.Interfaces.Accounting.Cheque;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Interfaces;
using Serilog;

namespace EntityCache.Business.Accounting.Cheque
{
    public class ChequeBookBusiness : Serializable<ChequeBookBusiness>, IChequeBook, IHasJustGuid
    {
        public Guid Guid { get; set; }

        public DateTime Modified { get; set; } = DateTime.Now;

        public bool Status { get; set; } = true;

        public string SerialNumber { get; set; }

        /// <summary>
        /// Recomputed from SerialNumber on every read rather than stored.
        /// </summary>
        public int Serial => PacketParser.Utilities.ParseToInt(SerialNumber);

        public Guid BankGuid { get; set; }

        public bool IsSaderShode { get; set; }

        /// <summary>
        /// Static, so instance saves are serialized across all instances and contexts.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public string ContextGuid { get; set; }

        public ChequeBookBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static Task<List<ChequeBookBusiness>> GetAllAsync(string contextGuid, Guid? bankGuid = null, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IChequeBook.GetAllAsync(bankGuid, token, tranName);
        }

        public static Task<ChequeBookBusiness> GetAsync(string contextGuid, string serialNumber, Guid bankGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IChequeBook.GetAsync(serialNumber, bankGuid, token, tranName);
        }

        /// <summary>
        /// awaitOnSemaphore is passed straight to the guard and tryCount straight to the
        /// repository; no validation runs before saving.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;

            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "ChequeBookBusiness/SaveAsync", 60_000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    // Set only after BeginTransactionAsync returns, so a cancelled wait or a throw
                    // there leaves nothing for the finally to settle.
                    transactionHasBeenCreated = true;

                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IChequeBook.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // By this point the using block has already disposed its guard, so the transaction
                // is settled outside the semaphore.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Saves a numbered range in a single repository call inside the owned or given
        /// transaction. Unlike SaveAsync, it takes no semaphore and keeps no creation flag, so the
        /// finally settles the transaction whenever the name was generated here.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, long number1, long number2, Guid bankGuid,
          bool isSadershode, short tryCount = 10
          , CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();

            try
            {

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IChequeBook.SaveRangeAsync(number1, number2, bankGuid, 
                    isSadershode, tryCount, token, tranName));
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


        /// <summary>
        /// Saves each book through its own SaveAsync and passes tranName on, so with an empty name
        /// every item gets a transaction of its own. An item that returns errors does not stop the
        /// loop, but a thrown exception does.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, IEnumerable<ChequeBookBusiness> lst, bool sendToServer
            , bool awaitOnSend = false, short tryCount = 10, string tranName = ""
            , Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            var invokeToken = new CancellationTokenSource();
            CancellationToken invokeTkn;

            try
            {
                var current = 0;
                foreach (var item in lst)
                {
                    current++;
                    ret.AddReturnedValue(await item.SaveAsync(token, true, tryCount, tranName));

                    if (percentCompleted != null)
                    {
                        // The previous callback's token source is cancelled before a new one with
                        // a 60 000 ms timeout is handed out, so only the latest report carries a
                        // live token. For three books, after the second save the callback gets a
                        // total of 3, a current value of 2 and that book's serial.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60_000);
                        invokeTkn = invokeToken.Token;
                        percentCompleted.Invoke(new PercenteCompletedEventArgs(lst.Count(), current,item.SerialNumber ,invokeTkn));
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
                    invokeToken = new CancellationTokenSource(60_000);
                    invokeTkn = invokeToken.Token;
                    // The final report runs on the thread pool without being awaited, and it fires
                    // even after an exception. With a null list, the foreach throws, the error is
                    // recorded, and this report carries 0 of 0.
                    _ = Task.Run(() => percentCompleted?.Invoke(new PercenteCompletedEventArgs(lst?.Count() ?? 0, lst?.Count() ?? 0, "", invokeTkn)));
                }
            }

            return ret;
        }

        /// <summary>
        /// Removes by guid using the same owned-transaction pattern as the numeric range save,
        /// without the semaphore.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid guid, short tryCount = 10
           , CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();

            try
            {

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IChequeBook.RemoveAsync(guid
                    , tryCount, token, tranName));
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
    }
}
