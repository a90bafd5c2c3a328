/*
 * Stores a Moein key and a Tafsil key with status and view order for one cache context, and
 * persists it through that context's IFareOrderCredit repository. GetAllAsync and GetAsync read
 * from that repository. SaveAsync first checks that both keys resolve, then, under a semaphore
 * shared by the whole process, opens a transaction when the caller passed no tranName and saves.
 * SaveRangeAsync calls SaveAsync for each item, and RemoveAsync deletes by key with the same
 * transaction ownership rule. Errors are collected in ReturnedSaveFuncInfo rather than thrown, and
 * an owned transaction is handed to ClsCache.TransactionDestiny together with the HasError flag.
 */
using EntityCache.Core;
using EntityCache.Entities.Model;
using EntityCache.Enums;
using EntityCache.Interface;


using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;


using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public class FareOrderCreditBusiness : IHasGuid, IHasModified, IHasStatus
    {
        /// <summary>
        /// Static, so every instance in every context shares one slot and saves run one at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        public Guid Guid { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public bool Status { get; set; }

        public int ViewOrder { get; set; }


        /// <summary>
        /// Resolved on each access; TafsilName and TafsilCode fall back to "" and 0 when the key
        /// matches nothing.
        /// </summary>
        public TafsilBusiness Tafsil => TafsilBusiness.Get(ContextGuid, TafsilGuid);
        public MoeinBusiness Moein => MoeinBusiness.Get(ContextGuid, MoeinGuid);

        public string TafsilName => Tafsil?.Name ?? "";
        public long TafsilCode => Tafsil?.Code ?? 0;

        public string MoeinName => Moein?.Name ?? "";
        public string ContextGuid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;

        public FareOrderCreditBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Uses the cache chosen by contextGuid and forwards status, token and tranName unchanged;
        /// status defaults to true.
        /// </summary>
        public static Task<IEnumerable<FareOrderCreditBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ((IRepository<FareOrderCreditBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.IFareOrderCredit).GetAllAsync(status, token: token, tranName: tranName);
        }

        public static Task<FareOrderCreditBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IFareOrderCredit.GetAsync(guid, token: token, tranName: tranName);
        }

        /// <summary>
        /// An empty tranName means this call owns the transaction: it creates a new Guid name,
        /// begins the transaction and settles it in finally. A non-empty name joins the caller's
        /// transaction, which is left for the caller to settle.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // Validation errors go into ret and stop the save before any transaction is
                // opened.
                ret.AddReturnedValue(await CheckValidationAsync(system, CancellationToken.None));
                if (ret.HasError)
                    return ret;

                // The guard takes the shared semaphore with awaitOnSemaphore, a label, 60000 and
                // the token; the guarded section lasts until the using block ends.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "FaraOrderCreditBusiness" + "/" + nameof(SaveAsync), 60000, token))
                {
                    var guardToken = dis.Token;

                    if (guardToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // The flag is set even when autoTran is false, but the finally test also needs
                    // autoTran. A failed validation or a cancelled guard returns before this line,
                    // so no transaction is settled in those cases.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IFareOrderCredit.SaveAsync(this, tryCount, token: token, tranName: tranName));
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
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        /// Items are saved in order. With the default empty tranName, each item gets its own
        /// transaction, so a failure does not undo items already saved. A failed item's errors are
        /// added to ret and the loop goes on; cancellation is checked only between items.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, IEnumerable<FareOrderCreditBusiness> items, short tryCount = 10, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var item in items)
                {
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    ret.AddReturnedValue(await item.SaveAsync(system, token, tryCount: tryCount, tranName: tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Unlike SaveAsync, there is no semaphore, no validation and no created-flag check, so
        /// finally settles an owned transaction whenever autoTran is true.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid guid, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));


                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IFareOrderCredit.RemoveAsync(guid, tryCount, token: token, tranName: tranName));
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
        /// Each key is checked on its own, so both can fail and add two errors to one result.
        /// Lookup exceptions are logged and recorded rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (await MoeinBusiness.GetAsync(ContextGuid, MoeinGuid, tranName, token) == null)
                    res.AddError($"حساب معین بستانکار کرایه معتبر نمی باشد \r\n {MoeinGuid}");
                if (await TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, tranName, token) == null)
                    res.AddError($"حساب تفصیلی بستانکار کرایه معتبر نمی باشد \r\n {TafsilGuid}");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

    }
}
