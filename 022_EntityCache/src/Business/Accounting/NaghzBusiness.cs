/*
 * Holds a message, count and status record and persists it through the repository of the cache
 * picked by ContextGuid. Saves go through PacketParser.Utilities.GaurdAsync with one static
 * semaphore shared by all instances. SaveAsync begins its own transaction when given no name, and
 * always settles that transaction in finally. SaveRangeAsync saves each item in turn, passing the
 * caller's transaction name through. The reads fetch straight from the repository, and GetAllAsync
 * also filters by Status.
 */
using EntityCache.Core;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Exceptions;
using PacketParser;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting {
    public class NaghzBusiness : Serializable<NaghzBusiness>, INaghz, PacketParser.Entities.Interfaces.IHasContext {

        #region Properties
        public Guid Guid { set; get; }
        public DateTime Modified { set; get; }
        public string Message { set; get; }
        public short Count { set; get; }
        public bool Status { set; get; }
        public string ContextGuid { set; get; }
        #endregion

        #region Constructor

        /// <summary>
        /// ContextGuid picks which ClsCache instance every save and lookup on this object goes to.
        /// </summary>
        public NaghzBusiness(string contextGuid) {
            this.ContextGuid = contextGuid;
        }

        #endregion

        #region Static

        // Semaphore is mandatory
        // Access must be async callable
        // Access must be once at time (semaphore)
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// A null or empty list returns an empty result. Cancellation stops the loop but keeps the
        /// results of items already saved. With an empty tranName, each item opens and settles its
        /// own transaction.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, List<NaghzBusiness> lst, short tryCount = 10, string tranName = "") {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try {
                if (lst == null)
                    return ret;
                if (!lst.Any())
                    return ret;
                foreach (var item in lst) {
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled("");
                    ret.AddReturnedValue(await item.SaveAsync(token, awaitOnSemaphore: true, tryCount, tranName));
                }
            } catch (Exception ex) {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "") {
            // An empty name means this call owns the transaction. It makes a fresh Guid name,
            // begins the transaction, and settles it in finally.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "NaghzBusiness/SaveAsync", 60000, token)) {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled("");
                    if (autoTran) {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                    }
                    // The flag is set only after the begin call returns. If that call throws, or
                    // cancellation exits first, finally has no transaction to settle.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.INaghzRepository.SaveAsync(this, tryCount, token, tranName: tranName));
                }
            } catch (Exception ex) {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            } finally {
                if (autoTran && transactionHasBeenCreated) {
                    // ret.HasError also covers a failed begin or a caught exception, and that
                    // state goes to TransactionDestiny.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
            }
            return ret;
        }
        public async static Task<IEnumerable<NaghzBusiness>> GetAllAsync(string contextGuid, bool status = true, CancellationToken token = default(CancellationToken), string tranName = "") {
            // The cast exposes GetAllAsync. The Status filter runs in memory after every row is
            // fetched.
            return (await ((INoGuidRepository<NaghzBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.INaghzRepository).GetAllAsync(token, tranName)).Where(q => q.Status == status);
        }
        public async static Task<NaghzBusiness> GetAsync(string contextGuid, CancellationToken token = default(CancellationToken), string tranName = "") {
            // This takes no key, so it returns whatever single record the repository's GetAsync
            // yields for this context.
            return await ClsCache.GetCache(contextGuid).CacheRepository.INaghzRepository.GetAsync(token, tranName);
        }

        #endregion
    }
}
