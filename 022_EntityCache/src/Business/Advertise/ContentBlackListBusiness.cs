/*
 * Manages blacklisted content words for one context and passes each read, save and remove to the
 * IContentBlackList repository of the cache from ClsCache.GetCache. SaveList and RemoveListAsync
 * handle items one at a time inside a single named transaction and stop at the first recorded
 * error. They finish that transaction through ClsCache.TransactionDestiny when they created it.
 * The search overload of GetAllAsync loads the status-filtered set, narrows it in memory by search
 * words, then sorts it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Advertise;
using Serilog;

namespace EntityCache.Business.Advertise
{
    public class ContentBlackListBusiness : IContentBlackList, PacketParser.Entities.Interfaces.IHasContext, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public string Words { get; set; }
        public bool Is_Checked { get; set; }
        public bool Status { get; set; } = true;
        public string ContextGuid { get; set; }


        public ContentBlackListBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static async Task<IEnumerable<ContentBlackListBusiness>> GetAllAsync(string contextGuid, bool? status, CancellationToken token = default, string tranName = "")
        {
            return await (ClsCache.GetCache(contextGuid)).CacheRepository.IContentBlackList.GetAllAsync(status, token, tranName);
        }
        public static async Task<ContentBlackListBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return await (ClsCache.GetCache(contextGuid)).CacheRepository.IContentBlackList.GetAsync(guid, token, tranName);
        }
        
        /// <summary>
        /// This is an instance method that saves every item of lst under this instance's
        /// ContextGuid, not under each item's own. With an empty tranName, an empty lst still
        /// begins a transaction and finishes it with no error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveList(List<ContentBlackListBusiness> lst, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();

            var transactionHasBeenCreated = false;

            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await (ClsCache.GetCache(ContextGuid)).AdvDatabaseManager.BeginTransactionAsync(tranName));

                // Set even when the caller supplied the transaction, but the finally check also
                // requires autoTran, so only a transaction begun here is finished. If
                // BeginTransactionAsync throws, this line is skipped.
                transactionHasBeenCreated = true;

                foreach (var item in lst)
                {
                    ret.AddReturnedValue(await (ClsCache.GetCache(ContextGuid)).CacheRepository.IContentBlackList.SaveAsync(item, tryCount, token, tranName));
                    // Stops at the first failing item. The early return still runs finally, so an
                    // owned transaction is finished with HasError true, covering the saves already
                    // made in it.
                    if (ret.HasError)
                        return ret;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await (ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError)));
            }

            return ret;
        }
        
        public static async Task<ReturnedSaveFuncInfo> RemoveListAsync( string contextGuid, List<Guid> lst, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await (ClsCache.GetCache(contextGuid)).AdvDatabaseManager.BeginTransactionAsync(tranName));

                foreach (var item in lst)
                {
                    // Removes entries by Guid one at a time. The first error returns early, and
                    // finally still finishes an owned transaction with the error flag set.
                    ret.AddReturnedValue(await (ClsCache.GetCache(contextGuid)).CacheRepository.IContentBlackList.RemoveAsync(item, tryCount, token, tranName));
                    if (ret.HasError)
                        return ret;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Without a begin flag, this runs whenever the call owns the transaction,
                // including when BeginTransactionAsync threw.
                if (autoTran)
                    ret.AddReturnedValue(await (ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError)));
            }
            return ret;
        }
        
        /// <summary>
        /// A null search is treated as empty, which leaves the status-filtered set unfiltered apart
        /// from sorting.
        /// </summary>
        public static async Task<List<ContentBlackListBusiness>> GetAllAsync(string contextGuid, string search, CancellationToken token, bool? status = true)
        {
            using var monitor = new JaegerMonitor($"{nameof(GetAllAsync)}");
            try
            {
                search ??= "";
                var lst = await GetAllAsync(contextGuid, status, token);
                var words = Text.SplitString(search, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");

                if (words?.Count > 0)
                    foreach (var item in words)
                    {
                        // Each non-blank word adds a further Where, so Words must contain every
                        // search word, compared ordinally and case-sensitively. For example, the
                        // search "spam link" keeps only entries whose Words contains both "spam"
                        // and "link".
                        if (!string.IsNullOrEmpty(item) && item.Trim() != "")
                            lst = lst.Where(x => x.Words
                                .ToString()
                                .Contains(item));
                    }

                // Sorts ascending by Words; this ToList is where the deferred word filters
                // actually run.
                lst = lst?.OrderBy(o => o.Words)?.ToList();
                
                // If cancellation was requested by the time filtering finished, null is returned
                // instead of the list.
                return token.IsCancellationRequested ? null : lst?.ToList();
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Unlike the cancellation path, any other exception is logged and rethrown to the
                // caller.
                throw;
            }
        }
    }
}
