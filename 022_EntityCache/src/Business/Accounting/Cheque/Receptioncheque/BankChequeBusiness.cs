/*
 * Holds one bank-cheque record bound to a context string and sends reads, saves and removals to
 * the IBankCheque repository of the cache that ClsCache.GetCache returns for that context. The
 * static getters take the context as an argument, while SaveAsync and RemoveAsync use the
 * instance's own ContextGuid and key the row by its Guid. Both writes follow one pattern: with no
 * tranName they begin their own transaction under a fresh name and pass ret.HasError to
 * ClsCache.TransactionDestiny; with a tranName they join the caller's transaction and leave
 * closing it to the caller. Exceptions are logged and added to the returned ReturnedSaveFuncInfo
 * instead of being thrown.
 */
using EntityCache.Core;
using Entities.Interfaces.Accounting.Cheque.Receptioncheque;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque.Receptioncheque
{
    public class BankChequeBusiness : Serializable<BankChequeBusiness>, IBankCheque, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext
    {
        public Guid GuidCheque { get; set; }
        public Guid GuidBank { get; set; }
        public Guid UserGuid { get; set; }
        public DateTime DateM { get; set; } = DateTime.Now;
        public int SanadNO { get; set; }
        public short SanadSt { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public DateTime DateSabt { get; set; } = DateTime.Now;
        public bool Avale2re_Transfer { get; set; }
        public string ContextGuid { get; set; }
        public BankChequeBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// این متد جهت دریافت اطلاعات رکورد مربوطه داده ها استفاده میشود.
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public static Task<BankChequeBusiness> GetAsync(string contextGuid, Guid guid, string tranName = "")
        {
            // Passes default where SaveAsync passes its token, so this lookup has no cancellation
            // from here.
            return ClsCache.GetCache(contextGuid).CacheRepository.IBankCheque.GetAsync(guid, default, tranName);
        }
        /// <summary>
        /// این متد جهت دریافت همه داده ها استفاده میشود.
        /// </summary>
        /// <param name="status"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public static Task<IEnumerable<BankChequeBusiness>> GetAllAsync(string contextGuid, bool? status = true, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IBankCheque.GetAllAsync(status, default, tranName);
        }

        /// <summary>
        /// Deletes the row keyed by this instance's Guid, passing tryCount (10 by default) through
        /// unchanged; unlike SaveAsync it does not wait on the class semaphore.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, string tranName = "")
        {
            // A null or empty tranName means this call owns its transaction: for tranName ""
            // autoTran becomes true, and a new Guid string is then used as the name for begin,
            // remove and TransactionDestiny alike.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IBankCheque.RemoveAsync(Guid, tryCount, default, tranName));
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Sits in finally, so an owned transaction reaches TransactionDestiny after
                // success and after a caught exception, with the error state collected so far.
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                // The save runs inside GaurdAsync, which is given the class-wide semaphore, the
                // awaitOnSemaphore flag, a label naming this method, 60000 and the caller's token;
                // the returned object is disposed when the block ends, including on early return.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, nameof(BankChequeBusiness) + "/" + nameof(SaveAsync), 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // Set only after the begin step, so a cancelled token or an exception from
                    // GaurdAsync leaves it false, and finally then closes no transaction; it also
                    // becomes true when the caller owns the transaction, where autoTran alone
                    // prevents the close.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IBankCheque.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }
        /// <summary>
        /// Static with one slot: a single semaphore shared by every BankChequeBusiness object in
        /// every context, not one per record.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
    }

}
