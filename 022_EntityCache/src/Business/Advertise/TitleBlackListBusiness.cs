/*
 * Reads, saves, removes and searches blacklisted title words kept in a per-context cache, reached
 * through ClsCache.GetCache. SaveListAsync and RemoveListAsync each send their whole list through
 * one transaction. The caller names that transaction, or the method makes a name and ends the
 * transaction itself, passing the error flag it collected. The search overload filters the cached
 * rows in memory by every word of the search text and orders them by Words.
 */
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using Serilog;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Concurrent;

namespace EntityCache.Business.Advertise
{
    public class TitleBlackListBusiness : ITitleBlackList, IHasContext, IHasJustGuid
    {
        #region Constructor
        public TitleBlackListBusiness(string contextGuid) => ContextGuid = contextGuid;
        #endregion

        #region Properties
        public Guid Guid { get; set; }
        public string Words { get; set; }
        public string ContextGuid { get; set; }
        public System.DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public bool Is_Checked { get; set; }
        #endregion

        #region Method
        
        public static async Task<IEnumerable<TitleBlackListBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        => await ClsCache.GetCache(contextGuid).CacheRepository.ITitleBlackList.GetAllAsync(status, token, tranName);
        public static async Task<TitleBlackListBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        => await ClsCache.GetCache(contextGuid).CacheRepository.ITitleBlackList.GetAsync(guid, token, tranName);
        /// <summary>
        /// Although this is an instance method, it saves the items in lst and not this object. It
        /// uses this object's ContextGuid to pick the cache for every item.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveListAsync(List<TitleBlackListBusiness> lst, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // With an empty tranName a new unique name is opened here, and the finally block
                // ends it. With a given name the items join the caller's transaction.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));
                // The flag is set even when BeginTransactionAsync reported an error, so finally
                // still ends an owned transaction in that case.
                transactionHasBeenCreated = true;
                // The loop goes on after a failed item, so ret can gather several errors, and
                // later items are still sent in the same transaction.
                foreach (var item in lst)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ITitleBlackList.SaveAsync(item, tryCount, token, tranName));
            }
            catch (Exception exp)
            {
                // The exception is logged and added to ret, so the finally block sees HasError
                // true.
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        /// <summary>
        /// Removes each Guid in order. With an empty lst, an owned transaction is only opened and
        /// then ended.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveListAsync(string contextGuid, List<Guid> lst, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));
                foreach (var item in lst)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ITitleBlackList.RemoveAsync(item, tryCount, token, tranName));
                    // Removal stops at the first failure. Returning from inside try still runs
                    // finally, so an owned transaction ends with HasError true.
                    if (ret.HasError) return ret;
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            finally
            {
                // There is no created flag here, so an owned transaction is ended even after a
                // failed begin.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        /// Returns null on cancellation. Other exceptions are logged and rethrown.
        /// </summary>
        public static async Task<List<TitleBlackListBusiness>> GetAllAsync(string contextGuid, string search, CancellationToken token, bool? status = true)
        {
            using var monitor = new JaegerMonitor(nameof(GetAllAsync));
            try
            {
                if (string.IsNullOrEmpty(search))
                    search = "";
                var result = await GetAllAsync(contextGuid, status, token: token);
                List<string> listWords = Text.SplitString(search);
                if (listWords?.Count > 0)
                {
                    // Every non-blank word adds a Where, so Words must contain all of them. For
                    // the words "ab" and "cd", "abcd" matches but "abx" does not. Matching is
                    // case-sensitive.
                    foreach (var item in listWords)
                        if (!string.IsNullOrEmpty(item) && item.Trim() != "")
                            result = result.Where(x => ((string)x.Words).Contains(item));
                }
                // Sorts by Words and copies the lazy query into a list, so the filters run once at
                // this point.
                result = result?.OrderBy(o => o.Words)?.ToList();
                // A token set during filtering gives null, not a partial list.
                return token.IsCancellationRequested ? null : result?.ToList();
            }
            catch (OperationCanceledException)//Task cancel not have problem so I ignor Error
            {
                return null;
            }
            catch (Exception exp)//Real Error and must report
            {
                Log.Error(exp, "");
                throw;
            }

        }
        #endregion





    }
}
