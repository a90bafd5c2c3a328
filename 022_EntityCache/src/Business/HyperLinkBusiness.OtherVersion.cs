/*
 * Holds one hyperlink record (title, url, category, icon, style, target, order, parent) bound to a
 * cache context, whose text setters normalise input with FixString and turn null into an empty
 * string. Every write and query resolves its repository through ClsCache.GetCache with the context
 * key. Save and remove open their own transaction, named by a new Guid, when no tranName is given,
 * and finish it through ClsCache.TransactionDestiny according to whether any error was collected.
 * SaveAsync waits on one static semaphore shared by every instance, and SaveRangeAsync simply
 * calls SaveAsync per item.
 */
using EntityCache.Core;
using Ninject;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public class HyperLinkBusiness : Serializable<HyperLinkBusiness>, IHyperLink
    {
        /// <summary>
        /// The key is kept for later: each save, remove and cache lookup calls ClsCache.GetCache
        /// with it, so it must name a cache that exists by then.
        /// </summary>
        public HyperLinkBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Backing fields have no initialiser, so a getter returns null until its setter has run
        /// once; after any set, even with null, it returns a string.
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
            set => _category = (value?.FixString()) ?? "";
        }
        public bool Enable { get; set; }
        public string Icon
        {
            get => _icon;
            set => _icon = (value?.FixString()) ?? "";
        }
        public short Order { get; set; }
        public Guid ParentGuid { get; set; }
        public string Style
        {
            get => _style;
            set => _style = (value?.FixString()) ?? "";
        }
        public string Target
        {
            get => _target;
            set => _target = (value?.FixString()) ?? "";
        }
        public string Title
        {
            get => _title;
            set => _title = (value?.FixString()) ?? "";
        }
        public string Url
        {
            get => _url;
            set => _url = (value?.FixString()) ?? "";
        }
        public string ContextGuid { get; set; }

        /// <summary>
        /// DefaultValue is only metadata; the initialiser is what actually makes a new instance
        /// start with Status true.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;

        #region Functions

        /// <summary>
        /// With an empty tranName, the method owns the transaction: it names one with a new Guid,
        /// begins it inside the semaphore guard, and settles it in finally. With a non-empty
        /// tranName, it saves into the caller's transaction and leaves commit or rollback to the
        /// caller.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "HyperLinkBusiness/SaveAsync", 60000, token))
                {
                    // Returns before any transaction is begun, so the finally block skips
                    // TransactionDestiny on this path.
                    if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                    // This flag is set even for a caller-owned transaction, but finally also
                    // checks autoTran, so only a transaction begun here is ever settled here. If
                    // the guard throws first, the flag stays false and nothing is settled.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IHyperLink.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        /// <summary>
        /// Follows the same own-or-join transaction rule as SaveAsync but takes no semaphore. Only
        /// Guid is sent to the repository, so the other fields play no part in the removal.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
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
        /// A null or empty list returns an empty result at once. The same tranName goes to every
        /// item, so an empty one gives each item its own transaction, while a caller's name puts
        /// them all in one. Cancellation is checked before each item, and items already saved stay
        /// saved.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, IEnumerable<HyperLinkBusiness> list, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (list == null || !list.Any()) return ret;
                foreach (var item in list)
                {
                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    // SaveAsync catches its own exceptions, so a failing item adds errors to ret
                    // and the loop goes on to the next.
                    ret.AddReturnedValue(await item.SaveAsync(token, awaitOnSemaphore, tryCount, tranName));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        #endregion Functions

        #region Queries

        /// <summary>
        /// The repository is cast to IRepository&lt;HyperLinkBusiness&gt; to reach this GetAllAsync
        /// overload. With the default status of true, the status filter passed on is true.
        /// </summary>
        public static Task<IEnumerable<HyperLinkBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ((IRepository<HyperLinkBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.IHyperLink).GetAllAsync(status, token, tranName);
        }
        /// <summary>
        /// The attribute's second argument is true, so any call to this method fails at compile
        /// time. Its body keeps the same own-or-join transaction pattern as RemoveAsync.
        /// </summary>
        [ObsoleteAttribute("Apply access implemented on client side", true)]
        public static async Task<ReturnedSaveFuncInfo> KeepRangeAsync(string contextGuid, IEnumerable<Guid> items, short tryCount = 10, CancellationToken token = default, string tranName = "")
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
        public static Task<HyperLinkBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IHyperLink.GetAsync(guid, token, tranName);
        }
        public static Task<IEnumerable<HyperLinkBusiness>> GetByCategoryAsync(string contextGuid, string category, int top, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IHyperLink.GetByCategoryAsync(category, top, status, token, tranName);
        }
        /// <summary>
        /// The default status here is null, not true as in GetAllAsync, so calling it without a
        /// status passes no status value on.
        /// </summary>
        public static Task<int> DbCountAsync(string contextGuid, bool? status = default, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IHyperLink.DbCountAsync(status, token, tranName);
        }

        #endregion Queries

        #region Semaphore
        /// <summary>
        /// Static, with one slot, so at most one SaveAsync per process holds the guard at a time,
        /// across all instances and all contexts.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        #endregion Semaphore
    }
}
