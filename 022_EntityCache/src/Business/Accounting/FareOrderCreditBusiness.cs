/*
 * Stores a pairing of a Moein account and a Tafsil account, with status and view order, and
 * persists it through the per-context cache repository in ClsCache. Static GetAllAsync and
 * GetAsync read for a given context. SaveAsync validates both accounts, then writes under a
 * process-wide semaphore inside a transaction that it either opens itself or joins from the
 * caller. SaveRangeAsync repeats SaveAsync item by item, and RemoveAsync deletes by Guid using the
 * same open-or-join rule. Account objects and names are looked up from ContextGuid on each access.
 */
using PacketParser.Entities;
using EntityCache.Core;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public class FareOrderCreditBusiness : IHasGuid, IHasContext
    {
        #region construction part
        public FareOrderCreditBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public Guid Guid { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public bool Status { get; set; }
        public int ViewOrder { get; set; }
        /// <summary>
        /// Resolved from the cache on every access. TafsilName falls back to an empty string and
        /// TafsilCode to 0 when the account is not found.
        /// </summary>
        public TafsilBusiness Tafsil => TafsilBusiness.Get(ContextGuid, TafsilGuid);
        public MoeinBusiness Moein => MoeinBusiness.Get(ContextGuid, MoeinGuid);
        public string TafsilName => Tafsil?.Name ?? "";
        public long TafsilCode => Tafsil?.Code ?? 0;
        public string MoeinName => Moein?.Name ?? "";
        #endregion construction part
        #region Database part
        #region Property
        public string ContextGuid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        /// <summary>
        /// Static, so across every instance and context in the process only one SaveAsync at a time
        /// runs its guarded database section.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        #endregion Property

        #region Methods
        public static Task<IEnumerable<FareOrderCreditBusiness>> GetAllAsync(string contextGuid, bool? status = true,
            CancellationToken token = new CancellationToken(),
            string tranName = "")
        {
            // The cast reaches the repository's GetAllAsync that takes the status filter; callers
            // that pass no status filter with true.
            return ((IRepository<FareOrderCreditBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.IFareOrderCredit).GetAllAsync(status, token, tranName);
        }

        public static Task<FareOrderCreditBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IFareOrderCredit.GetAsync(guid, token, tranName);
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token,
            bool awaitOnSemaphore = true,
            short tryCount = 10, string tranName = "")
        {
            // An empty tranName means this call owns the transaction: it is named with a fresh
            // Guid string, begun here and settled in finally. A non-empty name joins the caller's
            // transaction, and the caller settles it.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            ReturnedSaveFuncInfo res;
            var transactionHasBeenCreated = false;
            try
            {
                // Validation errors stop the save before any transaction is opened.
                res = await this.CheckValidationAsync(system);
                ret.AddReturnedValue(res);
                if (ret.HasError)
                {
                    return ret;
                }
                // Waits on the shared semaphore with a 60000 limit and the caller's token. The
                // guard returns its own token, which is checked next, so a cancelled wait returns
                // an error before any transaction is begun.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "FaraOrderCreditBusiness/SaveAsync", 60000, token))
                {
                    var guardToken = dis.Token;
                    if (guardToken.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                    {
                        res = await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName);
                        ret.AddReturnedValue(res);
                    }
                    // This flag is set even when joining a caller's transaction, but finally acts
                    // on it only together with autoTran. Early returns before this point, such as
                    // validation failure or cancellation, leave nothing to settle.
                    transactionHasBeenCreated = true;
                    res = await ClsCache.GetCache(ContextGuid).CacheRepository.IFareOrderCredit.SaveAsync(this, tryCount, token, tranName);
                    ret.AddReturnedValue(res);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                {
                    // Settles the owned transaction according to whether any error was collected,
                    // including errors from BeginTransactionAsync and from the repository save.
                    res = await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError);
                    ret.AddReturnedValue(res);
                }
            }
            return ret;
        }

        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, IEnumerable<FareOrderCreditBusiness> items,
            short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Items are saved one after another. With an empty tranName each item gets its own
                // transaction, so an earlier success stays saved when a later item fails. A shared
                // tranName keeps them all in the caller's transaction.
                foreach (var item in items)
                {
                    // Cancellation is only checked between items. An item's errors do not stop the
                    // loop; they are merged and the next item is tried.
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    var res = await item.SaveAsync(system, token, true, tryCount, tranName);
                    ret.AddReturnedValue(res);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid guid, short tryCount = 10,
            CancellationToken token = new CancellationToken(), string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Unlike SaveAsync, removal runs no validation and does not take the semaphore.
                if (autoTran)
                {
                    var res = await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName);
                    ret.AddReturnedValue(res);
                }

                {
                    var res = await ClsCache.GetCache(contextGuid).CacheRepository.IFareOrderCredit.RemoveAsync(guid, tryCount, token, tranName);
                    ret.AddReturnedValue(res);
                }
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs even if beginning the transaction or the removal threw; in that case it
                // settles the transaction with HasError true.
                if (autoTran)
                {
                    var res = await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError);
                    ret.AddReturnedValue(res);
                }
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Both accounts are looked up even when the first is missing, so a row with two
                // bad Guids reports two errors. Each message ends with the offending Guid on a new
                // line.
                var mu = await MoeinBusiness.GetAsync(ContextGuid, MoeinGuid, tranName, token);
                if (mu == null)
                {
                    res.AddError($"حساب معین بستانکار کرایه معتبر نمی باشد \r\n {MoeinGuid}");
                }
                var tu = await TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, tranName, token);
                if (tu == null)
                {
                    res.AddError($"حساب تفصیلی بستانکار کرایه معتبر نمی باشد \r\n {TafsilGuid}");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // A lookup exception is logged and returned in the result, so SaveAsync sees it as
                // a validation error rather than an exception.
                res.AddReturnedValue(ex);
            }
            return res;
        }

        #endregion Methods

        #endregion Database part
    }
}
