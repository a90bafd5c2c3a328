/*
 * Represents one offline lock record and stores it through the repository of the cache selected by
 * a context GUID. Static lookups pass straight to that repository. SaveAsync holds a process-wide
 * semaphore, opens its own transaction when the caller supplies none, saves this instance, and in
 * a finally block settles that transaction from the error state. RemoveAsync finds a record by
 * serial, then deletes it by that record's Guid.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using PacketParser.BusinessLayer;
using PacketParser.Database;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Department;
using PacketParser.Entities.Lk;
using PacketParser.ExceptionHandling;
using PacketParser.ExceptionHandling.Exceptions;
using static PacketParser.Utilities;
using PacketParser.Utilities.Encoding;
using PacketParser.Utilities.Encoding.JcqLkCode;
using PacketParser.Utilities.Encryption;
using Serilog;

namespace EntityCache.Business.Department
{
    public class LkInfoOffLineBusiness : ILkInfoOffline
    {
        /// <summary>
        /// Static with a count of one, so it is shared by every instance and context: only one
        /// SaveAsync in the process can be inside the guarded block at a time. RemoveAsync does not
        /// take it.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        public System.Guid CashierGuid { get; set; }

        /// <summary>
        ///     عکس این قفل با نگارش 3 شرح ولی بدون کد امنیتی
        /// </summary>

        public byte[] Image { get; set; }

        /// <summary>
        /// شرح درباره قفل
        /// </summary>
        public string Description { get; set; }

        public long LkSerial { get; set; }
        /// <summary>
        /// Defaults to local time when the object is constructed, not when it is saved.
        /// </summary>
        public DateTime DateTime { get; set; } = DateTime.Now;
        public string ContextGuid { get; set; }
        public System.Guid Guid { get; set; }
        public System.DateTime Modified { get; set; }
        public bool Status { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        /// <summary>
        /// Only the context GUID is kept. Each call then resolves the cache again through
        /// ClsCache.GetCache.
        /// </summary>
        public LkInfoOffLineBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }


        /// <summary>
        ///     بارگزاری تمام اطلاعات قفل ازدیتابیس
        /// </summary>
        /// <returns></returns>
        public static async Task<IEnumerable<LkInfoOffLineBusiness>> GetAllAsync(string contextGuid, CancellationToken token, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.LkInfoOffline.GetAllAsync(token, tranName);
        }

        public static async Task<LkInfoOffLineBusiness> GetAsync(string contextGuid, long serial, CancellationToken token, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.LkInfoOffline.GetAsync(contextGuid, serial, token, tranName);
        }

        /// <summary>
        ///     ذخیره قفل در حافظه
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            // An empty name means this method owns the transaction. For example, "" becomes a new
            // GUID name, which is begun here and finalized in the finally block. A caller-supplied
            // name is used as is and never finalized here.
            var autotran = string.IsNullOrEmpty(tranName);
            if (autotran) tranName = Guid.NewGuid().ToString();

            var transationHasBeenCreate = false;
            try
            {
                using (var dis = await _databaseSemaphore.GaurdAsync(true, "LkInfoOffLineBusiness/SaveAsync",60000,token))
                {
                    // Cancellation only records an error here. The HasError check below then
                    // returns before anything is saved.
                    if (dis.Token.IsCancellationRequested)
                        res.AddErrorTokenIsCancelled("");
                    
                    if (autotran)
                    {
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    }
                    // This is set even when the caller owns the transaction. That has no effect,
                    // because finalizing also requires autotran.
                    transationHasBeenCreate = true;
                    
                    if (res.HasError) 
                        return res;

                    res.AddReturnedValue(
                        await ClsCache.GetCache(ContextGuid).CacheRepository.LkInfoOffline.SaveAsync(this, 1, token, tranName));
                    
                }
            }
            catch (OperationCanceledException exception)
            {
                res.AddReturnedValue(exception);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Runs on success, on error and on the early return. It passes whether any error
                // was recorded, so the transaction's outcome follows the result.
                if (autotran && transationHasBeenCreate)
                    res.AddReturnedValue(
                        await ClsCache.TransactionDestiny(ContextGuid,tranName, res.HasError, true));
            }


            return res;
        }

        public async Task<ReturnedSaveFuncInfo> RemoveAsync(long lkSerial, CancellationToken token, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // The serial is looked up in this instance's context, and the instance's own
                // fields are not used. A missing record gives an error result rather than an
                // exception.
                var lk = await GetAsync(ContextGuid, lkSerial, token, tranName);
                if (lk == null)
                    return res.AddError($"قفل با این مشخصات یافت نشد");
                
                res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.LkInfoOffline.RemoveAsync(lk.Guid, 10, token, tranName));
               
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
