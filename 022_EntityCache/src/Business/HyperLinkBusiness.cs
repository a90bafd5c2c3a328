/*
 * Represents a hyperlink record bound to one context, whose ContextGuid picks the cache through
 * ClsCache.GetCache. Instance methods save or remove the record, and static methods read, count or
 * bulk-save through that cache's IHyperLink repository. Write methods share one transaction
 * pattern: an empty tranName makes the method start its own named transaction and close it in
 * finally with ClsCache.TransactionDestiny, passing whether errors were collected. A non-empty
 * tranName joins the caller's transaction and leaves closing it to the caller. Errors are gathered
 * into ReturnedSaveFuncInfo rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

// ReSharper disable once CheckNamespace
namespace EntityCache.Business
{
    public class HyperLinkBusiness : Serializable<HyperLinkBusiness>, IHyperLink, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext
    {
        /// <summary>
        /// Static with a count of 1, so it is shared by every instance in the process and lets only
        /// one SaveAsync run its guarded section at a time. RemoveAsync and KeepRangeAsync do not
        /// take it.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Each string property setter below stores "" for null and otherwise the Text.FixString
        /// result, falling back to "" if that result is null. Values read back can therefore differ
        /// from what was assigned, but are never null once set.
        /// </summary>
        private string _category;
        private string _icon;
        private string _style;
        private string _target;
        private string _title;
        private string _url;

        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }

        public string Category
        {
            get => _category;
            set => _category = (value != null ? Text.FixString(value) : null) ?? "";
        }

        public bool Enable { get; set; }

        public string Icon
        {
            get => _icon;
            set => _icon = (value != null ? Text.FixString(value) : null) ?? "";
        }

        public short Order { get; set; }
        public Guid ParentGuid { get; set; }

        public string Style
        {
            get => _style;
            set => _style = (value != null ? Text.FixString(value) : null) ?? "";
        }

        public string Target
        {
            get => _target;
            set => _target = (value != null ? Text.FixString(value) : null) ?? "";
        }

        public string Title
        {
            get => _title;
            set => _title = (value != null ? Text.FixString(value) : null) ?? "";
        }

        public string Url
        {
            get => _url;
            set => _url = (value != null ? Text.FixString(value) : null) ?? "";
        }

        public string ContextGuid { get; set; }

        /// <summary>
        /// The initializer is what makes new instances start enabled. DefaultValue only records
        /// true as metadata for serializers and designers and does not set the value.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;

        /// <summary>
        /// The context string is kept and used by each instance method to resolve the cache and
        /// database manager, so it must name a context ClsCache can find.
        /// </summary>
        public HyperLinkBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region OtherMethods

        /// <summary>
        /// Returns early with a cancellation error if the guarded token is already cancelled. In
        /// that case transactionHasBeenCreated stays false and finally does not close any
        /// transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = new CancellationToken(), bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // Waits on the shared semaphore through GaurdAsync when awaitOnSemaphore is true,
                // labelling the wait with this method's name. Disposing the returned object at the
                // end of the using block ends the guarded section.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{nameof(HyperLinkBusiness)}/{nameof(SaveAsync)}",60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                    // Set after the begin call even if that call reported an error. The flag
                    // matters only together with autoTran, so it has no effect on a joined
                    // transaction.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IHyperLink.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(SaveAsync));
            }
            finally
            {
                // Non-short-circuit & on two bools gives the same result as &&. TransactionDestiny
                // gets ret.HasError, so any error collected by the begin or save steps decides the
                // outcome.
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }


        /// <summary>
        /// Unlike SaveAsync, this takes no semaphore and puts tryCount before token. It deletes by
        /// this instance's Guid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IHyperLink.RemoveAsync(Guid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(RemoveAsync));
            }
            finally
            {
                // Runs whenever this method owns the transaction, even if BeginTransactionAsync
                // threw. Nothing here records whether a transaction was actually started.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        /// Returns an empty result for a null or empty list. Every item is saved with the same
        /// tranName, so an empty tranName gives each item its own transaction, and earlier items
        /// stay saved if a later one fails.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token , IEnumerable<HyperLinkBusiness> list, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (list == null || !list.Any())
                    return ret;
                foreach (var item in list)
                {
                    // Checked before each item. Cancelling mid-list returns the results gathered
                    // so far plus a cancellation error, without saving the remaining items.
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    ret.AddReturnedValue(await item.SaveAsync(token, awaitOnSemaphore, tryCount, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(SaveRangeAsync));
            }
            return ret;
        }

        /// <summary>
        /// Defaults status to true, unlike DbCountAsync, which defaults to null. Callers that want
        /// the same selection from both must pass status explicitly.
        /// </summary>
        public static Task<IEnumerable<HyperLinkBusiness>> GetAllAsync(
            string contextGuid, bool? status = true, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository
                .IHyperLink.GetAllAsync(status, token, tranName);
        }

        /// <summary>
        /// Marked obsolete with error set to true, so any code that calls it fails to compile. Its
        /// body follows the same transaction pattern as RemoveAsync.
        /// </summary>
        [Obsolete("Apply access implemented on client side",true)]
        public static async Task<ReturnedSaveFuncInfo> KeepRangeAsync(string contextGuid, IEnumerable<Guid> items
            , short tryCount = 10, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IHyperLink.KeepRangeAsync(items, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(KeepRangeAsync));
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        public static Task<HyperLinkBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid)
                .CacheRepository.IHyperLink.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Forwards category, top and status unchanged to the repository, which decides the
        /// ordering and the effect of top.
        /// </summary>
        public static Task<IEnumerable<HyperLinkBusiness>> GetByCategoryAsync(string contextGuid, string category, int top, bool? status = true, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid)
                .CacheRepository.IHyperLink.GetByCategoryAsync(category, top, status, token, tranName);
        }

        public static Task<int> DbCountAsync(string contextGuid, bool? status = null, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid)
                .CacheRepository.IHyperLink.DbCountAsync(status, token, tranName);
        }
        #endregion
    }
}
