/*
 * Describes one news item and moves it to and from the context cache's INews repository. Its text
 * setters pass every value through Text.FixString, and DateSh derives a Shamsi date string from
 * DateM. Saving and removing open and end their own transaction when no transaction name is given.
 * Saves are serialised by a static one-slot semaphore, which SaveRangeAsync takes once for the
 * whole batch. The static getters only forward to the repository.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    using Core;
    using PacketParser;

    public class NewsBusiness : Serializable<NewsBusiness>, INews, IHasContext
    {
        /// <summary>
        /// Because it is static, one slot is shared by every NewsBusiness across all contexts.
        /// SaveAsync and SaveRangeAsync both take it through GaurdAsync.
        /// </summary>
        static readonly SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        string _category;
        string _fullContent;
        string _keyWords;
        string _metaDescription;
        string _picUrl;
        string _quickText;
        string _title;

        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }


        /// <summary>
        /// Every text property below follows this pattern: the setter stores Text.FixString(value),
        /// and the getter returns the stored value unchanged.
        /// </summary>
        public string Category
        {
            get
            {
                return _category;
            }
            set
            {
                _category = Text.FixString(value);
            }
        }

        public DateTime DateM { get; set; }
        /// <summary>
        /// Computed on each read from DateM through Calendar.MiladiToShamsi; it has no setter and
        /// no backing field.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        public string FullContent
        {
            get
            {
                return _fullContent;
            }
            set
            {
                _fullContent = Text.FixString(value);
            }
        }

        public string KeyWords
        {
            get
            {
                return _keyWords;
            }
            set
            {
                _keyWords = Text.FixString(value);
            }
        }

        public string MetaDescription
        {
            get
            {
                return _metaDescription;
            }
            set
            {
                _metaDescription = Text.FixString(value);
            }
        }

        public string PicUrl
        {
            get
            {
                return _picUrl;
            }
            set
            {
                _picUrl = Text.FixString(value);
            }
        }

        public string QuickText
        {
            get
            {
                return _quickText;
            }
            set
            {
                _quickText = Text.FixString(value);
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = Text.FixString(value);
            }
        }

        public NewsType Type { get; set; }
        public string ContextGuid { get; set; }

        /// <summary>
        /// The attribute only describes the default to components that read it. The initializer is
        /// what actually sets Status to true on construction.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool Status { get; set; } = true;
        public NewsBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// With awaitOnSemaphore true, the method waits for the shared slot before touching the
        /// database. SaveRangeAsync passes false because it already holds that slot.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default(CancellationToken), bool awaitOnSemaphore = true, Int16 tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran == true)
                tranName = System.Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;

            try
            {
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "NewsBusiness/SaveAsync", token: token))
                {
                    // A cancellation seen on the guard's token returns the cancelled-token error
                    // before any transaction is begun.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                    // Set even when the caller supplied tranName, but the finally block also
                    // checks autoTran, so only a transaction begun here is ended. If the semaphore
                    // wait or BeginTransactionAsync throws, the flag stays false and
                    // TransactionDestiny is not called.
                    transactionHasBeenCreated = true;

                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.INews.SaveAsync(this, tryCount, token, tranName));

                }
            }
            catch (Exception exc)
            {
                Serilog.Log.Error(exc, "");
                ret.AddReturnedValue(exc, "");
            }
            finally
            {
                // ret.HasError is the rollback flag, so an error from beginning the transaction or
                // from the repository save makes this call ask for rollback.
                if (autoTran == true && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, isRollBack: ret.HasError, true));
            }
            return ret;
        }

        /// <summary>
        /// Handles the transaction like SaveAsync, but without the semaphore and without the
        /// created-transaction flag. The finally calls TransactionDestiny for an automatic
        /// transaction even when BeginTransactionAsync threw. The row is removed by this item's
        /// Guid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Int16 tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran == true)
                tranName = System.Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.INews.RemoveAsync(Guid, tryCount, token, tranName));

            }
            catch (Exception exc)
            {
                Serilog.Log.Error(exc, "");
                ret.AddReturnedValue(exc, "");
            }
            finally
            {
                if (autoTran == true)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, isRollBack: ret.HasError, true));
            }
            return ret;
        }

        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, IEnumerable<NewsBusiness> items, bool awaitOnSemaphore = true, Int16 tryCount = 10, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Each item's SaveAsync runs inside the one-slot lock this method already holds,
                // so it is told not to wait on it again.
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "NewsBusiness/SaveRangeAsync", token: token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // tranName passes through unchanged. Example: with tranName "" and three
                    // items, each SaveAsync creates its own transaction and ends it with its own
                    // rollback flag. With a caller's name, all three saves run inside that one
                    // transaction.
                    foreach (var item in items)
                        ret.AddReturnedValue(await item.SaveAsync(token, false,  tryCount,  tranName));

                }
            }
            catch (Exception exc)
            {
                Serilog.Log.Error(exc, "");
                ret.AddReturnedValue(exc, "");
            }
            return ret;
        }

        public static Task<IEnumerable<NewsBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default(CancellationToken))
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.INews.GetAllAsync(status, token);
        }

        /// <summary>
        /// The second Obsolete argument is true, so any code that calls this method fails to
        /// compile.
        /// </summary>
        [Obsolete("Apply access implemented on client side", true)]
        public static async Task<ReturnedSaveFuncInfo> KeepRangeAsync(string contextGuid, IEnumerable<Guid> items, Int16 tryCount = 10, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran == true)
                tranName = System.Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.INews.KeepRangeAsync(items, tryCount, token, tranName));

            }
            catch (Exception exc)
            {
                Serilog.Log.Error(exc, "");
                ret.AddReturnedValue(exc, "");
            }
            finally
            {
                if (autoTran == true)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, isRollBack: ret.HasError, true));
            }
            return ret;
        }

        public static Task<NewsBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.INews.GetAsync(guid, token, tranName);
        }

        public static Task<IEnumerable<NewsBusiness>> GetAllByTypeCategoryAsync(string contextGuid, NewsType type, string category, bool? status = true, CancellationToken token = default(CancellationToken))
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.INews.GetAllByTypeCategoryAsync(type, category, status, token, "");
        }

        /// <summary>
        /// Defaults status to null, where the other getters default to true.
        /// </summary>
        public static Task<int> DbCountAsync(string contextGuid, bool? status = null, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.INews.DbCountAsync(status, token, tranName);
        }

        public static Task<IEnumerable<NewsBusiness>> GetAllByTypeAsync(string contextGuid, NewsType type, bool? status = true, CancellationToken token = default(CancellationToken))
        {
            // The ?. yields a null Task, instead of throwing, when the repository's INews is null.
            return ClsCache.GetCache(contextGuid).CacheRepository.INews?.GetAllByTypeAsync(type, status, token, "");
        }

        public static Task<IEnumerable<NewsBusiness>> GetByTypeAsync(string contextGuid, NewsType type, bool? status = true, CancellationToken token = default(CancellationToken))
        {
            // Makes the same repository call as GetAllByTypeAsync, including the empty transaction
            // name.
            return ClsCache.GetCache(contextGuid).CacheRepository.INews?.GetAllByTypeAsync(type, status, token, "");
        }

        public static Task<IEnumerable<NewsBusiness>> GetByCategoryAsync(string contextGuid, string catetory, bool? status = true, CancellationToken token = default(CancellationToken))
        {
            // The category string is forwarded as given; the trailing empty string is the
            // transaction name.
            return ClsCache.GetCache(contextGuid).CacheRepository.INews.GetByCategoryAsync(catetory, status, token, "");
        }
    }
}
