/*
 * Represents an advert kept through the context's cached advert repository, storing its image,
 * title and two category lists as JSON text and exposing parsed views of them. String setters
 * normalise the text with FixString. List getters parse that text on first read and keep the
 * result in the private fields, and list setters serialise back and drop the kept copy. Save and
 * remove open a transaction under a fresh GUID name when no name is passed, run the repository
 * call under that name, then pass the name and the error flag to ClsCache.TransactionDestiny.
 * Static queries fetch by id, by group, with a text search, or at random from a visitor's links.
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
    public class AdvertiseBusiness : IAdvAdvertise, IHasContext, IHasJustGuid
    {
        /// <summary>
        /// Raw JSON text behind the four list properties; each one is paired with a parsed copy
        /// below that is filled lazily.
        /// </summary>
        private string _sheypoorCategoryListData;
        private string _divarCategoryListData;
        private string _imageListData;
        private string _titleListData;
        /// <summary>
        /// Parsed copies; null means either not parsed yet or cleared by a list setter.
        /// </summary>
        private List<SheypoorCategory> _sheypoorCategoryListInfo;
        private List<DivarCategory> _divarCategoryListInfo;
        private List<string> _imageListInfo;
        private List<string> _titleListInfo;
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public Guid GroupGuid { get; set; }
        public decimal Price { get; set; }
        public bool IsPishNevis { get; set; }

        /// <summary>
        /// The JSON string setters pass through FixString, so the stored text can differ from what
        /// was assigned.
        /// </summary>
        public string ImageList
        {
            get => _imageListData;
            set => _imageListData = value.FixString();
        }

        public string TitleList
        {
            get => _titleListData;
            set => _titleListData = value.FixString();
        }

        /// <summary>
        /// Unlike the list texts, ContentList is stored as given; the text search matches tokens
        /// against it and against TitleList.
        /// </summary>
        public string ContentList { get; set; }

        public string SheypoorCategoryList
        {
            get => _sheypoorCategoryListData;
            set => _sheypoorCategoryListData = value.FixString();
        }

        public string DivatCategoryList
        {
            get => _divarCategoryListData;
            set => _divarCategoryListData = value.FixString();
        }

        public bool IsChecked { get; set; }

        /// <summary>
        /// The parsed list is cached, and setting DivatCategoryList directly does not clear it, so
        /// a later read can return stale categories. Setting this property instead clears the
        /// cached list and rewrites the JSON text.
        /// </summary>
        public List<DivarCategory> DivarCategory
        {
            get
            {
                if (string.IsNullOrEmpty(DivatCategoryList)) return null;
                return _divarCategoryListInfo ??=
                    PacketParser.Json.FromJson<List<DivarCategory>>(DivatCategoryList);
            }
            set { _divarCategoryListInfo = null; DivatCategoryList = value.ToStringJson(); }
        }

        /// <summary>
        /// Uses ??=, so once a parse returns a list, even an empty one, every later read returns it
        /// until the setter clears it.
        /// </summary>
        public List<SheypoorCategory> SheypoorCategory
        {
            get
            {
                if (string.IsNullOrEmpty(SheypoorCategoryList)) return null;
                return _sheypoorCategoryListInfo ??=
                    PacketParser.Json.FromJson<List<SheypoorCategory>>(SheypoorCategoryList);
            }
            set { _sheypoorCategoryListInfo = null; SheypoorCategoryList = value.ToStringJson(); }
        }

        /// <summary>
        /// Unlike the category properties, an empty cached list counts as not cached, so a stored
        /// empty JSON array is parsed again on every read.
        /// </summary>
        public List<string> Images
        {
            get
            {
                if (string.IsNullOrEmpty(ImageList)) return null;
                if (_imageListInfo != null && _imageListInfo.Count > 0) return _imageListInfo;
                return _imageListInfo = PacketParser.Json.FromJson<List<string>>(ImageList);
            }
            // Clears the cache before writing, so the next read parses the new JSON text.
            set { _imageListInfo = null; ImageList = value.ToStringJson(); }
        }

        public List<string> Titles
        {
            get
            {
                if (string.IsNullOrEmpty(TitleList)) return null;
                if (_titleListInfo != null && _titleListInfo.Count > 0) return _titleListInfo;
                return _titleListInfo = PacketParser.Json.FromJson<List<string>>(TitleList);
            }
            set { _titleListInfo = null; TitleList = value.ToStringJson(); }
        }

        public string ContextGuid { get; set; }
        /// <summary>
        /// New instances start as active and stamped with the current time; search results are
        /// sorted on Modified.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;

        public AdvertiseBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Saves the items one after another, passing the same transaction name to each; with an
        /// empty name each item opens and finishes its own transaction. Every result is merged into
        /// one ReturnedSaveFuncInfo. A null or empty list gives an empty result, and an exception
        /// stops the loop and is logged and recorded.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid,
            List<AdvertiseBusiness> list, short tryCount = 10, CancellationToken token = new CancellationToken(),
            string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (list == null || !list.Any()) return ret;
                foreach (var temp in list) ret.AddReturnedValue(await temp.SaveAsync(tryCount, token, tranName));
            }
            catch (Exception error)
            {
                Log.Error(error, "");
                ret.AddReturnedValue(error);
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(short tryCount = 10, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            // An empty name means this call owns the transaction: it creates one under a fresh
            // GUID name and finishes it in finally.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager
                        .BeginTransactionAsync(tranName));

                // Set only after BeginTransactionAsync returns, so if opening throws, finally does
                // not try to finish a transaction that never opened.
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.AdvertiseRepository
                    .SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception error)
            {
                Log.Error(error, "");
                ret.AddReturnedValue(error);
            }
            finally
            {
                // Passes ret.HasError, so how the transaction is finished follows whether any step
                // recorded an error; the result of finishing is merged into ret as well.
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        public static Task<AdvertiseBusiness> GetAsync(string contextGuid, Guid guid,
            CancellationToken token = default, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.AdvertiseRepository.GetAsync(guid, token, tranName);

        public static Task<IEnumerable<AdvertiseBusiness>> GetAllAsync(string contextGuid, Guid groupGuid,
            bool? status = true, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.AdvertiseRepository.GetAllAsync(groupGuid, status, tranName);

        /// <summary>
        /// Loads a group's adverts by status, filters them by kind and by search words, and returns
        /// them newest first. type 1 keeps adverts with IsPishNevis false, 2 keeps those with it
        /// true, and any other value keeps all. Cancellation yields null; any other exception is
        /// logged and yields an empty list.
        /// </summary>
        public static async Task<List<AdvertiseBusiness>> GetAllAsync(string contextGuid, string search,
            Guid groupGuid, int type = 0, bool? status = true)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (string.IsNullOrEmpty(search)) search = "";
                var lst = await GetAllAsync(contextGuid, groupGuid, status);

                switch (type)
                {
                    case 1:
                        lst = lst.Where(q => !q.IsPishNevis);
                        break;
                    case 2:
                        lst = lst.Where(q => q.IsPishNevis);
                        break;
                }

                List<String> list;
                // The search is split on spaces and punctuation, including Arabic-script question
                // mark and comma. Each non-blank token adds one more filter, so every token must
                // match: "red, car" gives "red" and "car", and an advert stays only if its
                // TitleList or ContentList matches both.
                list = PacketParser.Text.SplitString(search, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:")?.ToList();

                if (list?.Count > 0)
                    foreach (var item in list)
                        if (!string.IsNullOrEmpty(item) && item.Trim() != "")
                            lst = lst.Where(x =>
                                x.TitleList.StringComparisons(item, StringComparison.OrdinalIgnoreCase)
                                || x.ContentList.StringComparisons(item, StringComparison.OrdinalIgnoreCase));

                // The filters are deferred; they run when ToList materialises the sequence.
                lst = lst?.OrderByDescending(o => o.Modified);

                return lst?.ToList();
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (Exception error)
            {
                Log.Error(error, "");
                return new List<AdvertiseBusiness>();
            }
        }

        /// <summary>
        /// Removes this advert by Guid with the same transaction ownership as SaveAsync, but
        /// finally finishes an owned transaction whenever the name was generated here, without
        /// checking that opening it succeeded.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.AdvertiseRepository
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
        /// Picks an advert at random from the visitor's VisitorAdvBusiness links and loads it by
        /// AdvGuid. Returns null when the visitor has no links or on any error; otherwise it
        /// returns whatever the lookup gives for the chosen id.
        /// </summary>
        public static async Task<AdvertiseBusiness> GetAsync(string contextGuid, Guid visitorGuid, bool alaki,
            CancellationToken token = default)
        {
            var adv = new AdvertiseBusiness(contextGuid);
            try
            {
                var lst = await VisitorAdvBusiness.GetAllAsync(contextGuid, visitorGuid);
                if (lst == null || !lst.Any()) return null;
                // adv starts as a new instance with IsPishNevis false, so the loop body runs
                // once. Whatever it fetches, an advert of either kind or null, ends the loop.
                while (!(adv?.IsPishNevis ?? true))
                {
                    var rand = new Random();
                    // The index runs from 0 to count minus one; with 3 linked records it is 0, 1
                    // or 2.
                    var random = rand.Next(0, lst.ToList().Count);

                    if (random == 0 && !lst.Any()) return null;

                    adv = await GetAsync(contextGuid, lst.ToList()[random].AdvGuid, token);
                    if (adv?.IsPishNevis == false) break;
                }

                return adv;
            }
            catch (Exception error)
            {
                Log.Error(error, "");
                return null;
            }
        }


        /// <summary>
        /// The cast reaches the repository's interface GetAllAsync, which filters only by status
        /// and takes no group argument.
        /// </summary>
        public static Task<IEnumerable<AdvertiseBusiness>> GetAllAsync(string contextGuid,
            bool? status = true,
            CancellationToken token = new CancellationToken(),
            string tranName = "")
        {
            return ((IRepository<AdvertiseBusiness>) ClsCache.GetCache(contextGuid).CacheRepository
                .AdvertiseRepository).GetAllAsync(status, token, tranName);
        }
    }
}
