/*
 * Represents a cheque book entry and routes every read, save and remove through the repository of
 * the cache picked by a context string. Writes follow one pattern: an empty tranName means the
 * method opens its own transaction under a fresh Guid name. It then hands the collected error
 * state to ClsCache.TransactionDestiny in finally. A non-empty tranName joins a caller-owned
 * transaction, and the method does not finish it. Errors and exceptions are gathered into a
 * ReturnedSaveFuncInfo rather than thrown, so callers must inspect HasError.
 */
using Entities.Interfaces.Accounting.Cheque;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    public class ChequeBookBusiness : Serializable<ChequeBookBusiness>, IChequeBook, IHasContext
    {
        public Guid Guid { get; set; }
        public string SerialNumber { get; set; }
        /// <summary>
        /// Recomputed from SerialNumber on every read, so it always reflects the current string.
        /// </summary>
        public int Serial { get => PacketParser.Utilities.ParseToInt(SerialNumber); }
        public Guid BankGuid { get; set; }
        public bool IsSaderShode { get; set; }
        public string ContextGuid { get; set; }

        /// <summary>
        /// Stamped when the object is constructed, not when it is saved.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        public bool Status { get; set; } = true;

        public ChequeBookBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #region GetAllAsync
        /// <summary>
        /// A null bankGuid is passed straight to the repository, which decides how to filter.
        /// </summary>
        public async static Task<List<Business.Accounting.Cheque.ChequeBookBusiness>> GetAllAsync(string contextGuid, Guid? bankGuid = null, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IChequeBook.GetAllAsync(bankGuid, token, tranName);
        }
        #endregion
        #region GetAsync
        public static async Task<Business.Accounting.Cheque.ChequeBookBusiness> GetAsync(string contextGuid, string serialNumber, Guid bankGuid, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IChequeBook.GetAsync(serialNumber, bankGuid, token, tranName);
        }
        #endregion
        #region SaveAsync
        /// <summary>
        /// Static with one slot, so SaveAsync calls from every instance and every context in the
        /// process run one at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Waits up to 60000 ms on the shared semaphore; awaitOnSemaphore is forwarded to
        /// GaurdAsync. The repository save runs inside the guard, but the transaction is finished
        /// in finally after the guard is released.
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
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "ChequeBookBusiness/SaveAsync", 60000, token))
                {
                    // Returns before any transaction is begun. The flag stays false, so finally
                    // does not finish a transaction that was never opened.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    {
                        if (autoTran)
                            ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                        // Set after BeginTransactionAsync returns, so a throw there skips the
                        // finishing call. It is also set when joining a caller transaction, but
                        // finally ignores it then because autoTran is false.
                        transactionHasBeenCreated = true;
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IChequeBook.SaveAsync(this, tryCount, token, tranName));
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
                // Passes ret.HasError so the outcome of the whole save, including logged
                // exceptions, decides the transaction's fate.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        #endregion
        #region RemoveAsync
        /// <summary>
        /// Removes this entry by its Guid without taking the save semaphore. Unlike SaveAsync,
        /// finally calls TransactionDestiny whenever autoTran is set, even if beginning the
        /// transaction threw.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IChequeBook.RemoveAsync(Guid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        /// <summary>
        /// Same flow as the instance RemoveAsync, for callers that have only a context and an
        /// identifier.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid guid, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IChequeBook.RemoveAsync(guid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        #endregion
        #region RemoveAllAsync
        /// <summary>
        /// Uses only this instance's ContextGuid. The filter comes from the bankGuid argument, not
        /// from the BankGuid property.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAllAsync(Guid? bankGuid = null, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IChequeBook.RemoveAllAsync(bankGuid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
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
        #region SaveRangeAsync

        /// <summary>
        /// Hands the bounds, bank and issued flag to the repository in one call inside one
        /// transaction. How number1 and number2 become entries is up to the repository.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, long number1, long number2, Guid bankGuid, bool isSadershode, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IChequeBook.SaveRangeAsync(number1, number2, bankGuid, isSadershode, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        #endregion
        #region NextSerialAsync
        /// <summary>
        /// The repository's result is converted with ParseToLong before it is returned.
        /// </summary>
        public async static Task<long> NextSerialAsync(string contextGuid, Guid selectedValue, CancellationToken token = default, string tranName = "")
        {
            return PacketParser.Utilities.ParseToLong(await ClsCache.GetCache(contextGuid).CacheRepository.IChequeBook.NextSerialAsync(selectedValue, token, tranName));
        }
        #endregion
        #region SaveRangeAsync

        /// <summary>
        /// Saves the items one by one, in order. Each SaveAsync gets the shared tranName, so an
        /// empty name gives every item its own transaction. A failing item does not stop the loop,
        /// because SaveAsync catches its own exceptions. An exception thrown by the progress
        /// callback does stop it.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, IEnumerable<Business.Accounting.Cheque.ChequeBookBusiness> lst, bool sendToServer, bool awaitOnSend = false, short tryCount = 10, string tranName = "", Action<PacketParser.EventArgs.PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            // Replaced before each progress report, and the previous source is cancelled first.
            // The token handed to the prior callback is therefore signalled when the next report
            // starts. Each new source also cancels itself after 60000 ms.
            CancellationTokenSource invokeToken = new CancellationTokenSource();
            try
            {
                var current = 0;
                foreach (var item in lst)
                {
                    current++;
                    ret.AddReturnedValue(await item.SaveAsync(token, true, tryCount, tranName));
                    if (percentCompleted != null)
                    {
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        var invokeTkn = invokeToken.Token;
                        // lst.Count() enumerates the sequence again on each report. For three
                        // items the reports are (3,1,first serial), (3,2,second), (3,3,third).
                        percentCompleted(new PacketParser.EventArgs.PercenteCompletedEventArgs(lst.Count(), current, item.SerialNumber, invokeTkn));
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
                // Sends one last report with current equal to the total and an empty serial, for
                // example (3,3,""). It runs on the thread pool and is not awaited, so it may
                // arrive after this method returns.
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    var invokeTkn = invokeToken.Token;
                    // The null checks matter because a null lst throws inside foreach. That
                    // exception is logged, and control still reaches this report with counts of 0.
                    Task.Run(() => percentCompleted(new PacketParser.EventArgs.PercenteCompletedEventArgs(lst == null ? 0 : lst.Count(), lst == null ? 0 : lst.Count(), "", invokeTkn)));
                }
            }
            return ret;
        }
        #endregion
        /// <summary>
        /// Collects an error against BankGuid when no bank is set, that is, when it equals
        /// Guid.Empty. It returns an empty result otherwise.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (BankGuid == Guid.Empty)
                    ret.AddError(system, "بانک مشخص نشده است", nameof(BankGuid));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }

}
