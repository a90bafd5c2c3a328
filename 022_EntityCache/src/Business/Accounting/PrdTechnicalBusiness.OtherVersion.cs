/*
 * Wraps product technical records tied to a context key and routes all persistence through the
 * cache that ClsCache.GetCache returns for that key. Reads go straight to the cache repository.
 * Saves first pass through a process-wide semaphore. When no transaction name is supplied,
 * SaveAsync and RemoveAsync open their own transaction and settle it in a finally block, based on
 * whether any error was recorded. SaveRangeAsync runs the saves one at a time with a single
 * caller-supplied transaction name.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Services.Interfaces.Sequitur.Data.Common;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public class PrdTechnicalBusiness : Serializable<PrdTechnicalBusiness>, IPrdTechnical
    {
        /// <summary>
        /// database sempahore, so it can be accessed once at a time
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        public Guid Guid { get; set; }
        public System.Guid ProductGuid { get; set; }

        /// <summary>
        /// Stamped with local time when the object is constructed, not when it is saved.
        /// </summary>
        public DateTime Modified { get; set; } = System.DateTime.Now;

        public string Code { get; set; }

        public string Name { get; set; }

        public short TechnicalType { get; set; }

        public bool Status { get; set; } = true;
        public string ContextGuid { get; set; }

        /// <summary>
        /// ContextGuid selects which cache and database manager SaveAsync uses, so it must be set
        /// before saving.
        /// </summary>
        public PrdTechnicalBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(System.Threading.CancellationToken token,
            List<PrdTechnicalBusiness> Lst, short tryCount = 10, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list returns an empty result with no error recorded.
                if (Lst?.Any() != true) return ret;
                foreach (PrdTechnicalBusiness d in Lst)
                {
                    // Cancellation is checked only between items, so records already saved stay in
                    // the result and in any shared transaction.
                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    // Every item gets the same tranName; when it is empty, each item opens and
                    // settles its own transaction instead.
                    ret.AddReturnedValue(await d.SaveAsync(token, true, tryCount, tranName));
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); ret.AddReturnedValue(ex); }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, bool awaitOnSemaphore = true,
            short tryCount = 10, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // An empty name means this call owns the transaction; a supplied name leaves settling
            // it to the caller.
            bool autoCommit = string.IsNullOrEmpty(tranName);
            if (autoCommit) tranName = Guid.NewGuid().ToString();
            bool transactionHasBeenCreated = false;
            try
            {
                // Waits on the shared single-slot semaphore with a 60000 timeout, and the guard is
                // disposed at the end of the using block, including on early return.
                using (SemaphoreUtil dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "PrdTechnicalBusiness/SaveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    if (autoCommit) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
                    // Set after the begin step so that the finally block settles a transaction
                    // only once this call has tried to open one.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdTechnical.SaveAsync(this, tryCount, token, tranName));

                }
            }
            catch (Exception ex) { Log.Error(ex, ""); ret.AddReturnedValue(ex); }
            finally { if (autoCommit && transactionHasBeenCreated) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError)); }
            // ret accumulates every sub-result, so HasError reflects begin, save and settlement
            // failures alike.
            return ret;
        }

        /// <summary>
        /// get all
        /// </summary>
        public static Task<IEnumerable<PrdTechnicalBusiness>> GetAllAsync(string contextGuid, short technicalType, bool? status = true, CancellationToken token = default,
            string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IPrdTechnical.GetAllAsync(technicalType, status, token, tranName);

        /// <summary>
        /// Filters by the owning product's key instead of by technical type.
        /// </summary>
        public static Task<IEnumerable<PrdTechnicalBusiness>> GetAllAsync(string contextGuid, Guid prdGuid, bool? status,
            CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IPrdTechnical.GetAllAsync(prdGuid, status, token, tranName);


        /// <summary>
        /// Looks up one record by its key and technical type within the given context's cache.
        /// </summary>
        public static async Task<PrdTechnicalBusiness> GetAsync(string contextGuid, Guid guid, short technicalType,
            System.Threading.CancellationToken token = default, string tranName = "")
            => await ClsCache.GetCache(contextGuid).CacheRepository.IPrdTechnical.GetAsync(guid, technicalType, token, tranName);

        /// <summary>
        /// Uses the contextGuid argument rather than ContextGuid, and removes by this instance's
        /// Guid without taking the semaphore.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, short tryCount = 10, System.Threading.CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = System.Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IPrdTechnical.RemoveAsync(Guid, tryCount, token, tranName));
            }
            catch (Exception ex) { Log.Error(ex, ""); ret.AddReturnedValue(ex); }
            finally
            {
                // Runs whenever this call named the transaction, even if the begin call threw.
                if (autoTran) ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }
    }

}
