/*
 * Reads compact product rows from a local SQLite database through SQLite-net. Each row carries the
 * product's own columns plus the stock amount summed from PRdAnbarRelation. Most reads extend the
 * shared SELECT from query() with a WHERE clause or a full-text join, and let SQLite-net fill
 * ProductCompactBusinessWithEmptyConstructor rows directly. GetVariationProductAsync instead loads
 * full Product rows and converts them through the nested mapper, which MapFromDatabase also
 * exposes. Failures are logged and returned as null, except cancellation in the filtered
 * GetAllAsync, which is rethrown.
 */
using System.Threading;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.Settings.Accounting.UserSettings.Model;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    public partial class ProductCompactPersistenceRepository : PersistenceCompactRepository<ProductCompactBusiness, Product>, IProductCompactRepository
    {
        /// <summary>
        /// Turns a full Product entity into a ProductCompactBusiness by copying fields one by one;
        /// it serves GetVariationProductAsync and whatever uses MapFromDatabase.
        /// </summary>
        private class mapper : IItemAsyncMapper<Product, ProductCompactBusiness>
        {
            public async Task<ProductCompactBusiness> MapAsync(string contextGuid, Product source, ProductCompactBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source yields null even when a destination object was passed in, so
                    // callers must not rely on getting their destination back.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    // A passed destination is filled in place; only when none is given is a new
                    // object created for contextGuid.
                    if (destination == null)
                    {
                        destination = new ProductCompactBusiness(contextGuid);
                    }
                    // Set again here because a reused destination may have been created for
                    // another context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.BuyLast = source.BuyLast;
                    destination.Code = source.Code;
                    destination.Description = source.Description;
                    destination.DiscountPercent = source.DiscountPercent;
                    destination.IdProduct = source.IdProduct;
                    destination.IsTax = source.IsTax;
                    destination.Name = source.Name;
                    destination.Pic = source.Pic;
                    destination.Sell1 = source.Sell1;
                    // Each quantity is cast explicitly to float, so digits beyond a float's
                    // roughly seven significant digits are lost.
                    destination.Sell1Qt = (float)source.Sell1Qt;
                    destination.Sell2 = source.Sell2;
                    destination.Sell2Qt = (float)source.Sell2Qt;
                    destination.Sell3 = source.Sell3;
                    destination.Sell3Qt = (float)source.Sell3Qt;
                    destination.Sell4 = source.Sell4;
                    destination.Sell4Qt = (float)source.Sell4Qt;
                    destination.Sell5 = source.Sell5;
                    destination.Sell5Qt = (float)source.Sell5Qt;
                    destination.Sell6 = source.Sell6;
                    destination.Sell6Qt = (float)source.Sell6Qt;
                    destination.Sell7 = source.Sell7;
                    destination.Sell7Qt = (float)source.Sell7Qt;
                    destination.Sell8 = source.Sell8;
                    destination.Sell8Qt = (float)source.Sell8Qt;
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    destination.V2Qt = source.V2Qt;
                    destination.GuidGroup = source.GuidGroup;
                    destination.GuidVahed = source.GuidVahed;
                    destination.V2Guid = source.V2Guid;
                    destination.OrderPoint = source.OrderPoint;
                    destination.Tags = source.Tags;
                    destination.ServerStatus = source.ServerStatus;
                    // ImageList is a comma-separated string handed to Text.SplitString; a null
                    // ImageList stays null rather than becoming an empty list.
                    destination.ImageListData = source.ImageList == null ? null : Text.SplitString(source.ImageList, ",");
                }
                catch (Exception ex1)
                {
                    // Errors are logged, not thrown, and the possibly half-filled destination is
                    // still returned below.
                    WebErrorLog.ErrorLogInstance.StartLog(ex1);
                }
                return destination;
            }

            public Task<List<ProductCompactBusiness>> MapListAsync(string contextGuid, IEnumerable<Product> source, List<ProductCompactBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Hands the list to the MapListAsync extension with this mapper, so each item goes
                // through MapAsync above.
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }

        /// <summary>
        /// Set to null by Dispose, after which MapFromDatabase also returns null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        internal ProductCompactPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        /// <summary>
        /// The ContextGuid is written into the SQL as a literal column, so every row SQLite-net
        /// fills carries this repository's context even though the row type's constructor can't
        /// take one. The subquery sums Amount per PrdGuid before the LEFT JOIN, so each product
        /// appears once, and a product with no relation rows gets a NULL Amount. The string ends
        /// with a space so callers can append WHERE or JOIN text directly.
        /// </summary>
        private string query()
        {
            return "SELECT Product.Guid,'" + this.ContextGuid + "' AS ContextGuid,AnbarRelation.Amount, " +
                "Product.Status,Product.BuyLast,Product.Code,Product.Description,Product.GuidGroup,Product.GuidVahed,Product.DiscountPercent,Product.IdProduct,Product.IsTax,Product.Modified,Product.Name,Product.OrderPoint,Product.Pic,Product.Sell1,Product.Sell1Qt,Product.Sell2,Product.Sell2Qt,Product.Sell3,Product.Sell3Qt,Product.Sell4,Product.Sell4Qt,Product.Sell5,Product.Sell5Qt,Product.Sell6,Product.Sell6Qt,Product.Sell7,Product.Sell7Qt,Product.Sell8,Product.Sell8Qt,Product.Special,Product.Tags,Product.V2Guid,Product.V2Qt,Product.ServerStatus " +
                "FROM Product LEFT JOIN (SELECT anbar.PrdGuid, SUM(anbar.Amount) as Amount FROM PRdAnbarRelation as anbar GROUP BY anbar.PrdGuid ) as AnbarRelation " +
                "ON Product.Guid=AnbarRelation.PrdGuid ";
        }

        /// <summary>
        /// Builds the LIKE argument. For the word "cup": StartsWith gives "cup%", EndsWith gives
        /// "%cup", Exact gives "cup" with no wildcards, and null or any other value gives "%cup%".
        /// Only Exact maps a null word to ""; the other branches concatenate null as an empty
        /// string.
        /// </summary>
        private static string GetLikePattern(SearchLocation? searchLocation, string word)
        {
            switch (searchLocation)
            {
                case SearchLocation.StartsWith:
                    return word + "%";
                case SearchLocation.EndsWith:
                    return "%" + word;
                case SearchLocation.Exact:
                    return word ?? "";
                default:
                    return "%" + word + "%";
            }
        }

        /// <summary>
        /// Looks up one product by code; code is bound as a parameter, with null sent as "". status
        /// is inserted through string.Format, which writes a bool as "True" or "False". depotGuid
        /// does not enter the query. The first matching row is returned, or null if none match.
        /// </summary>
        public async Task<ProductCompactBusiness> GetAsync(Guid? depotGuid, string code, bool status, string tranName)
        {
            if (this.IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using (var jm = new JaegerMonitor("GetAsync"))
            {
                string sqlQuery = "";
                try
                {
                    sqlQuery = string.Format("{0} where code=? and status={1}", query(), status);
                    return (await AsyncConnection.QueryAsync<ProductCompactBusinessWithEmptyConstructor>(sqlQuery, code ?? ""))?.FirstOrDefault();
                }
                catch (Exception ex)
                {
                    // The numeric prefix tells which of this class's queries failed; each method
                    // logs with its own number.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "1=>" + sqlQuery);
                    return null;
                }
            }
        }

        public override Task<IEnumerable<ProductCompactBusiness>> GetAllAsync(bool? status, string tranName)
        {
            // Every filter is null, so no word filter and no group filter apply; only status can
            // narrow the result.
            return this.GetAllAsync(null, null, null, default(Document), default(System.Threading.CancellationToken), null, null, status, null, null, null, tranName, null);
        }

        /// <summary>
        /// Each search word becomes a subquery over the chosen index table that selects EntityGuid
        /// where the joined FullTextWords word matches the LIKE pattern. The subqueries are
        /// combined with INTERSECT, so a product must match every word. For example, "red cup"
        /// produces two subqueries with args "%red%" and "%cup%". depotGuid, guid, Type, order,
        /// sort and SelectionGuids do not enter the query.
        /// </summary>
        public async Task<IEnumerable<ProductCompactBusiness>> GetAllAsync(Guid? depotGuid, Guid? guid, string searchText, Document Type, System.Threading.CancellationToken token, OrderBusiness order, List<Guid> GroupGuids, bool? status, SearchLocation? searchLocation, ProductSearchOption? productSearchOption, ProductSort? sort, string tranName, List<Guid> SelectionGuids)
        {
            if (this.IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using (var jm = new JaegerMonitor("GetAllAsync"))
            {
                string sqlQuery = "";
                try
                {
                    // Normalises the text with FixString, passes a fixed character set to
                    // RemoveCharactersForLinkSearch, and trims the result; a null search text ends
                    // up as "".
                    searchText = (searchText == null ? null : PacketParser.Text.FixString(searchText)?.RemoveCharactersForLinkSearch("(1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ/-+()×@#_[].$&ابپتثجچحخدذرزژسشصضطظعغفقکگلمنوهئیءآاًهٔة )ـ")?.Trim()) ?? "";
                    // Splits on whitespace and the listed punctuation, so "red-cup" yields the
                    // words "red" and "cup".
                    var words = PacketParser.Text.SplitString(searchText, " /\\\r\n\t)(-_=+%$@*|><,`~'\".?؟،;:");
                    string localFilter = "";
                    var args = new List<object>();

                    // Cancellation here and in the loop returns null instead of throwing, which
                    // callers cannot tell apart from a logged failure.
                    if (token.IsCancellationRequested) return null;

                    string tableName = "";
                    // A null option searches the same table as BothNameAndCode; any enum value not
                    // listed falls through to IxProductNameAndCodeField.
                    switch (productSearchOption)
                    {
                        case null:
                        case ProductSearchOption.BothNameAndCode:
                            tableName = "IxProductAllFields";
                            break;
                        case ProductSearchOption.OnlyName:
                            tableName = "IxProductNameField";
                            break;
                        case ProductSearchOption.OnlyCode:
                            tableName = "IxProductCodeField";
                            break;
                        default:
                            tableName = "IxProductNameAndCodeField";
                            break;
                    }

                    foreach (var item in words.ToList())
                    {
                        if (token.IsCancellationRequested) return null;
                        var word = item.Trim();
                        // Empty and single-character words are skipped. A search such as "a b"
                        // therefore adds no filter at all and returns every product that passes
                        // the status check.
                        if (string.IsNullOrEmpty(word) || word.Length <= 1)
                            continue;

                        if (token.IsCancellationRequested) return null;

                        string localWordFilter = "select distinct ixp.EntityGuid from " + tableName +
                            " as ixp inner join FullTextWords  as ftw on ftw.Id==ixp.WordId where ftw.word like ?";
                        // Arguments are added in the same order the subqueries are appended, which
                        // keeps each pattern lined up with its ? placeholder.
                        args.Add(GetLikePattern(searchLocation, word));

                        if (token.IsCancellationRequested) return null;

                        // The first word's subquery stands alone; each later one is appended after
                        // an INTERSECT.
                        localFilter = (localFilter == "" ? (localWordFilter) : (localFilter + " intersect \r\n" + localWordFilter));
                        if (token.IsCancellationRequested) return null;

                    }

                    sqlQuery = query();
                    if (!string.IsNullOrEmpty(localFilter))
                    {
                        // The join must come before the WHERE clause added below, because SQL
                        // requires joins to precede WHERE.
                        sqlQuery += " inner join ( " + localFilter + ") as Guids on Product.Guid=Guids.EntityGuid ";
                    }

                    if (token.IsCancellationRequested) return null;
                    if (status != null)
                    {
                        // true filters on 1 and false on 0; a null status adds no condition.
                        var sss = (status == true) ? "1" : "0";
                        sqlQuery += " where product.Status=" + sss;
                    }

                    if (token.IsCancellationRequested) return null;
                    var result = await AsyncConnection.QueryAsync<ProductCompactBusinessWithEmptyConstructor>(sqlQuery, args.ToArray());

                    // The group filter runs in memory after the query. Guid.Empty entries are
                    // dropped first, so a list holding only Guid.Empty leaves the result
                    // unfiltered.
                    if (result != null && result.Any() && (GroupGuids != null && GroupGuids.Any()))
                    {
                        GroupGuids = GroupGuids.Where(w => w != Guid.Empty).ToList();
                        if (GroupGuids.Any())
                        {
                            result = result.Where(x => GroupGuids.Contains(x.GuidGroup))?.Distinct()?.ToList();
                        }
                    }

                    return result;
                }
                catch (OperationCanceledException)
                {
                    // Rethrown so cancellation raised by the query reaches the caller instead of
                    // becoming a logged null.
                    throw;
                }
                catch (Exception ex)
                {

                    // Errors whose message contains this text are returned as null without being
                    // logged.
                    if (!ex.Message.Contains("Operation cancelled by user"))
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex, "2=>" + sqlQuery);
                    }
                    return null;
                }
            }
        }

        public async Task<IEnumerable<ProductCompactBusiness>> GetLast20Async(string tranName)
        {
            if (this.IsDisposed) throw new ObjectDisposedException(GetType().Name);

            using (var jm = new JaegerMonitor("GetLast20Async"))
            {
                string sqlQuery = "";
                try
                {
                    // Products with no relation rows have a NULL Amount, so Amount>0 excludes them
                    // as well as those whose sum is zero or less. Rows are ordered by CreateDate,
                    // newest first.
                    sqlQuery = query() + " where Amount>0 order by CreateDate Desc";
                    // The query has no LIMIT: every matching row is read and the first 20 are kept
                    // in memory.
                    return (await AsyncConnection.QueryAsync<ProductCompactBusinessWithEmptyConstructor>(sqlQuery))?.Take(20)?.ToList();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "3=>" + sqlQuery);
                    return null;
                }
            }
        }

        public Task<ReturnedSaveFuncInfo> UpdateGroupOfProductsAsync(List<Guid> lstprd, Guid groupGuid, short tryCount, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<int> IncreasPricesAsync(ProductSetSellPricesIncrease sellPrices, Guid GuidGroup, short tryCount, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<int> SetPricesAsync(ProductSetSellPrices sellPrices, string lstPrdGuids, short tryCount, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<int> SetPricesByMazaneAsync(decimal MazanePrice, short MazaneOjrat1, short MazaneOjrat2, short MazaneOjrat3, short MazaneOjrat4, short tryCount, string tranName)
        {
            throw new NotImplementedException();
        }

        public async Task<ReturnedSaveFuncInfoWithValue<bool>> HasPicImageAsync(string fileName, string tranName)
        {
            throw new NotImplementedException("Please Get Data From Cache");
        }

        public Task<ReturnedSaveFuncInfoWithValue<bool>> HasOtherPicImageAsync(string fileName, string tranName)
        {
            throw new NotImplementedException("Please Get Data From Cache");
        }

        public bool IsDisposed { get; private set; } = false;
        /// <summary>
        /// Repeat calls return at once. IsDisposed is set before base.Dispose, so a throwing base
        /// still leaves the object marked disposed. Exceptions are logged rather than thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (this.IsDisposed) return;
                // Once set, GetAsync by code, both GetAllAsync forms and GetLast20Async throw
                // ObjectDisposedException.
                this.IsDisposed = true;
                this.Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public void ResetCache(string tranName)
        {
            throw new NotImplementedException();
        }

        public async Task<IEnumerable<ProductCompactBusiness>> GetVariationProductAsync(Guid prdGuid, string tranName)
        {
            using (var jm = new JaegerMonitor("GetVariationProductAsync"))
            {
                try
                {
                    // The join returns one row per matching ProductVariationRelation row for this
                    // product guid, so a product with three relation rows comes back three times.
                    // SQLite-net fills Product from the columns whose names match its properties.
                    var products = await AsyncConnection.QueryAsync<Product>("SELECT * FROM product JOIN ProductVariationRelation ON product.Guid=ProductVariationRelation.ProductGuid WHERE product.Guid=?", prdGuid);
                    // A new empty list is passed as destination, so MapListAsync fills a list
                    // owned by this call.
                    return await Mapper.MapListAsync(ContextGuid, products, new List<ProductCompactBusiness>());
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// depotGuid is ignored; the call goes to the Guid-only GetAsync, which this class
        /// overrides below.
        /// </summary>
        public Task<ProductCompactBusiness> GetAsync(Guid? depotGuid, Guid guid, string tranName)
        {
            return base.GetAsync(guid, tranName);
        }

        public Task<IEnumerable<ProductPriceReportBusiness>> GetAllProductPriceModelAsync(int refId, bool isKardexMeyar, string tranName)
        {
            throw new NotImplementedException();
        }

        public async override Task<ProductCompactBusiness> GetAsync(Guid guid, string tranName)
        {
            using (var jm = new JaegerMonitor("GetAsync"))
            {
                string sqlQuery = "";
                try
                {
                    // The guid is written into the SQL in Guid.ToString() form, 36 characters with
                    // hyphens, so it only matches if the Guid column stores that same text.
                    sqlQuery = string.Format("{0} where Guid='{1}'", query(), guid);
                    return (await AsyncConnection.QueryAsync<ProductCompactBusinessWithEmptyConstructor>(sqlQuery))?.FirstOrDefault();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "4=>" + sqlQuery);
                    return null;
                }
            }
        }


        /// <summary>
        /// Gives the base repository the mapper that turns Product rows into compact objects; it
        /// returns null once Dispose has run.
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<Product, ProductCompactBusiness> MapFromDatabase
        {
            get => this.Mapper;
        }

        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public async Task<List<ProductCompactBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName = null) => (await GetAllAsync(status, tranName))?.ToList();
        public Task<ProductCompactBusiness> GetAsync(Guid guid, CancellationToken token, string tranName = null) => GetAsync(guid, tranName);
        public Task<IEnumerable<ProductPriceReportBusiness>> GetAllProductPriceModelAsync(int refId, bool isKardexMeyar, CancellationToken token, string tranName = null) => GetAllProductPriceModelAsync(refId, isKardexMeyar, tranName);
        public Task<ProductCompactBusiness> GetAsync(Guid? depotGuid, string code, bool status, CancellationToken token, string tranName = null) => GetAsync(depotGuid, code, status, tranName);
        public Task<IEnumerable<ProductCompactBusiness>> GetLast20Async(CancellationToken token, string tranName = null) => GetLast20Async(tranName);
        public Task<IEnumerable<ProductCompactBusiness>> GetVariationProductAsync(Guid prdGuid, CancellationToken token, string tranName = null) => GetVariationProductAsync(prdGuid, tranName);
        public Task<ReturnedSaveFuncInfoWithValue<bool>> HasOtherPicImageAsync(string fileName, CancellationToken token, string tranName = null) => HasOtherPicImageAsync(fileName, tranName);
        public Task<ReturnedSaveFuncInfoWithValue<bool>> HasPicImageAsync(string fileName, CancellationToken token, string tranName = null) => HasPicImageAsync(fileName, tranName);
        public Task<int> IncreasPricesAsync(ProductSetSellPricesIncrease sellPrices, Guid GuidGroup, short tryCount, CancellationToken token, string tranName = null) => IncreasPricesAsync(sellPrices, GuidGroup, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> UpdateGroupOfProductsAsync(List<Guid> lstprd, Guid groupGuid, short tryCount, CancellationToken token, string tranName = null) => UpdateGroupOfProductsAsync(lstprd, groupGuid, tryCount, tranName);

        /// <summary>
        /// The row type SQLite-net fills from the product queries, which needs a constructor
        /// without arguments; the context comes from the ContextGuid column of each query.
        /// </summary>
        internal class ProductCompactBusinessWithEmptyConstructor : ProductCompactBusiness
        {
            public ProductCompactBusinessWithEmptyConstructor() : base(Guid.Empty.ToString())
            {
            }
        }
    }
}
