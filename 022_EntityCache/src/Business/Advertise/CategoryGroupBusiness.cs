/*
 * Represents a category group kept through the context's cached category-group repository, holding
 * two category lists as JSON text with lazily parsed views. Setters normalise the text with
 * FixString, list getters parse it and keep the result, and list setters serialise back and clear
 * the kept copy. Save and remove open a transaction under a fresh GUID name when none is passed,
 * run the repository call, then finish it through ClsCache.TransactionDestiny with the error flag.
 * A search query loads groups, filters them by name tokens and sorts them by name.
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
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;
using Serilog;

namespace EntityCache.Business.Advertise
{
    public class CategoryGroupBusiness : IAdvCategoryGroup, IHasContext, IHasJustGuid
    {
        /// <summary>
        /// Raw JSON text for the two category lists, each paired with a parsed copy that is null
        /// until first read or after a setter clears it.
        /// </summary>
        private string _divarCategoryListData;
        private string _sheypoorCategoryListData;
        private List<DivarCategory> _divarCategoryListInfo;
        private List<SheypoorCategory> _sheypoorCategoryListInfo;
        public Guid Guid { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// The setter runs FixString, so the stored text can differ from the assigned value.
        /// </summary>
        public string DivarCategoryList
        {
            get => _divarCategoryListData;
            set => _divarCategoryListData = value.FixString();
        }

        public string SheypoorCategoryList
        {
            get => _sheypoorCategoryListData;
            set => _sheypoorCategoryListData = value.FixString();
        }

        public bool IsChecked { get; set; }

        /// <summary>
        /// An empty cached list counts as not cached, so a stored empty JSON array is parsed again
        /// on every read.
        /// </summary>
        public List<DivarCategory> DivarCategories
        {
            get
            {
                if (string.IsNullOrEmpty(DivarCategoryList)) return null;
                if (_divarCategoryListInfo != null && _divarCategoryListInfo.Count > 0) return _divarCategoryListInfo;
                return _divarCategoryListInfo = PacketParser.Json.FromJson<List<DivarCategory>>(DivarCategoryList);
            }
            // Writes the JSON text first and clears the cache after, so the next read parses what
            // was just stored.
            set { DivarCategoryList = value.ToStringJson(); _divarCategoryListInfo = null; }
        }

        public List<SheypoorCategory> SheypoorCategories
        {
            get
            {
                if (string.IsNullOrEmpty(SheypoorCategoryList)) return null;
                if (_sheypoorCategoryListInfo != null && _sheypoorCategoryListInfo.Count > 0)
                    return _sheypoorCategoryListInfo;
                return _sheypoorCategoryListInfo =
                    PacketParser.Json.FromJson<List<SheypoorCategory>>(SheypoorCategoryList);
            }
            set { SheypoorCategoryList = value.ToStringJson(); _sheypoorCategoryListInfo = null; }
        }

        public string ContextGuid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;

        public CategoryGroupBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static Task<IEnumerable<CategoryGroupBusiness>> GetAllAsync(string contextGuid,
            bool? status = true,
            CancellationToken token = new CancellationToken(),
            string tranName = "")
        {
            // The cast reaches the repository's interface GetAllAsync, which filters by status
            // only.
            return ((IRepository<CategoryGroupBusiness>) ClsCache.GetCache(contextGuid).CacheRepository
                .CategoryGroupRepository).GetAllAsync(status, token, tranName);
        }

        public static Task<CategoryGroupBusiness> GetAsync(string contextGuid, Guid guid,
            CancellationToken token = default, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.CategoryGroupRepository.GetAsync(guid, token, tranName);

        public async Task<ReturnedSaveFuncInfo> SaveAsync(short tryCount = 10,
            CancellationToken token = new CancellationToken(), string tranName = "")
        {
            // An empty transaction name means this call owns the transaction, opening it under a
            // fresh GUID name and finishing it in finally.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager
                        .BeginTransactionAsync(tranName));

                // Set only once BeginTransactionAsync has returned, so a throw while opening
                // leaves nothing for finally to finish.
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.CategoryGroupRepository
                    .SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception error)
            {
                Log.Error(error, "");
                ret.AddReturnedValue(error);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10,
            CancellationToken token = new CancellationToken(), string tranName = "")
        {
            // Same ownership as SaveAsync, except finally finishes an owned transaction even if
            // opening it threw.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager
                        .BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.CategoryGroupRepository
                    .RemoveAsync(Guid, tryCount, token, tranName));
            }
            catch (Exception error)
            {
                Log.Error(error, "");
                ret.AddReturnedValue(error);
            }
            finally
            {
                if (autoTran) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Loads groups by status, keeps those whose Name contains every non-blank search token,
        /// and returns them sorted by name. The token is passed to the load and checked again after
        /// sorting, giving null if cancellation was requested. Other exceptions are logged and
        /// rethrown instead of being turned into an empty list.
        /// </summary>
        public static async Task<List<CategoryGroupBusiness>> GetAllAsync(string contextGuid, string search,
            CancellationToken token, bool? status = true)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (string.IsNullOrEmpty(search)) search = "";
                var lst = await GetAllAsync(contextGuid, status, token);

                var list = PacketParser.Text.SplitString(search, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");

                if (list?.Count > 0)
                    foreach (var item in list)
                        if (!string.IsNullOrEmpty(item) && item.Trim() != "")
                            lst = lst.Where(x => x.Name.Contains(item));
                // ToList runs the deferred filters now, so the cancellation check below comes
                // after the real work.
                lst = lst?.OrderBy(o => o.Name).ToList();
                if (token.IsCancellationRequested) return null;
                return lst.ToList();
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (Exception error)
            {
                Log.Error(error, "");
                throw;
            }
        }
    }
}
