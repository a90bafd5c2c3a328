/*
 * Reads product data for the accounting model, mostly through stored procedures and raw SQL, and
 * maps reader rows into business models. Each method gets an Acc_ModelContext from the holder for
 * a transaction name. Most of them read, log and rethrow failures, and dispose the context in
 * finally only when that name is empty. GetAllAsync builds search patterns with GetWord and stores
 * group lists through StimulQueryBusiness. It then runs sp_Acc_Product_SelectAll and narrows,
 * enriches and sorts the rows in memory, calling UpdateCompositeAmountsAsync for composite items.
 * The LoadDataFromReader overloads and the other two loaders turn rows into models by column name.
 */
namespace JallaLio.Persistence.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Microsoft.EntityFrameworkCore;
    using Model;
    using PacketParser;
    using PacketParser.BusinessLayer;
    using PacketParser.BusinessLayer.Models.Product;
    using PacketParser.BusinessLayer.Models.WordPressLog;
    using PacketParser.Entities;
    using PacketParser.Filters.Configs;
    using PacketParser.Records;
    using EntityCache.Business;
    using EntityCache.Business.Accounting;
    using EntityCache.Business.Global;
    using EntityCache.Business.Products;
    using EntityCache.Filters;
    using EntityCache.Models.Accounting.Prd;
    using JallaLio.Entities;
    using Entities.Accounting.Tolid;
    using System.Data.Common;
    using System.Data;
    using System.Data.SqlClient;


    /// <summary>
    /// کپسوله کننده متد های اس کیو ال کد و بارکد کالا
    /// </summary>
    internal class ProductCompactPersistenceRepository : ProductCompactPersistenceRepositoryBase
    {
        /// <summary>
        /// سازنده کلاس
        /// </summary>
        /// <param name="dbContext"></param>
        public ProductCompactPersistenceRepository(ContextHolder dbContext) : base(dbContext) { }
        //_________________________________________________________________________________________________________________
        /// <summary>
        /// بر اساس دسترسی کاربر فعلی GetAll بر اساس
        /// </summary>
        /// <param name="depotGuid">مربوط به چه انباری درخواست همه کالاها را زده</param>
        /// <param name="guid">شماره ، کالا خاص</param>
        /// <param name="token"></param>
        /// <returns></returns>
        public override async Task<List<ProductCompactBusiness>> GetAllAsync(Guid? depotGuid, Guid? guid, Document Type, CancellationToken token,
            ProductCompactFilter filter,
            string tranName)
        {
            // Returns the rows sp_Acc_Product_SelectAll yields for the search, group, depot and
            // flag parameters. It then applies barcode substitution, the in-memory filters,
            // composite amounts and the sort, in that order. A null filter is allowed: every
            // filter access uses ?. and falls back to defaults such as LoadJustParents true and
            // SearchOption None.
            using (new JaegerMonitor())
            {
                // The context comes from the holder for the given transaction name. With an empty
                // name the finally block disposes it; with a name it is left undisposed. The 'as'
                // cast gives null for any other context type.
                var context = (await dbContext.GetContextAsync(tranName)
                        .ConfigureAwait(false) as Acc_ModelContext);

                // res is what the early cancellation exits and the swallowed-exception path
                // return, so callers may get an empty or partly loaded list instead of an
                // exception.
                List<ProductCompactBusiness> res = new List<ProductCompactBusiness>();

                try
                {
                    // Guid.Empty inside GroupGuids is rejected before anything is stored. The
                    // throw lands in the general catch below. There it is logged and rethrown,
                    // unless cancellation was already requested, in which case it is swallowed and
                    // the empty list comes back.
                    if (filter?.GroupGuids != null && filter.GroupGuids.Contains(Guid.Empty))
                    {
                        throw new Exception("Group guids contais Empty value \r\n" + string.Join(",", filter.GroupGuids));
                    }

                    // str collects one pattern per distinct word, joined by spaces, and goes to
                    // @SearchString. startStr and endStr feed @StartWord and @EndWord and stay
                    // empty unless the FirstWord or LastWord location applies.
                    var str = "";
                    var startStr = "";
                    var endStr = "";
                    if (!string.IsNullOrEmpty(filter?.SearchText))
                    {
                        // The count used for the LastWord test splits on spaces only. The loop
                        // below splits on a wider separator set and drops duplicate and empty
                        // pieces, so rowDesInt reaches this count only when both splits give the
                        // same number of words.
                        var allkeywordscount = PacketParser.Text.SplitString(filter.SearchText, " ").Count;
                        var rowDesInt = 0;

                        // Trace for "red apple" under LastWord: str becomes "%red %apple" and
                        // endStr "%apple" when rowDesInt reaches 2. Under FirstWord, str becomes
                        // "red% apple%" and startStr "red%". With no location, str is "%red%
                        // %apple%".
                        foreach (var word in PacketParser.Text.SplitString(filter.SearchText, " \\\r\n\t)(-_=+$#@*|><,`~'\":.?؟،;").Distinct())
                        {
                            if (!string.IsNullOrEmpty(word))
                            {
                                rowDesInt += 1;
                                if (string.IsNullOrEmpty(str))
                                    str = GetWord(word, filter.SearchLocation) ?? "";
                                else
                                    str += " " + GetWord(word, filter.SearchLocation);
                                // Under FirstWord only the first counted word sets startStr. The
                                // continue then skips the LastWord test for that word, which
                                // cannot match under FirstWord anyway.
                                if (rowDesInt == 1)
                                {
                                    if (filter.SearchLocation == SearchLocation.FirstWord)
                                    {
                                        startStr = word + "%";
                                        continue;
                                    }
                                }

                                // endStr is overwritten, not appended, so it only ever holds the
                                // last counted word.
                                if (rowDesInt == allkeywordscount)
                                    if (filter.SearchLocation == SearchLocation.LastWord)
                                    {
                                        endStr = "%" + word;
                                    }
                            }
                        }
                    }

                    // Both group values start at 0 and take the value StimulQueryBusiness returns
                    // after a successful save. CashierGroups is set to -1 when no cashier access
                    // groups were given. The procedure therefore receives 0 after a failed save
                    // and -1 when there is no list.
                    var Groups = 0;
                    var CashierGroups = 0;

                    if (filter?.GroupGuids?.Any() ?? false)
                    {
                        // The group guid list is handed to StimulQueryBusiness.SaveAsync, and only
                        // its returned value reaches the procedure as @Groups. A result with
                        // HasError leaves Groups at 0 without raising anything. Pending changes on
                        // the context are saved right after, before the procedure runs.
                        var groupsResult = await EntityCache.Business.Global.StimulQueryBusiness.SaveAsync(ContextGuid,
                                                                                         filter.GroupGuids, token, tranName).ConfigureAwait(false);
                        if (!groupsResult.HasError)
                            Groups = groupsResult.value;
                        await context.SaveChangesAsync(token).ConfigureAwait(false);
                    }

                    if (filter?.CashierAccessGroupGuids?.Any() ?? false)
                    {
                        // Same save-then-SaveChanges sequence for the cashier access groups; the
                        // returned value goes to @CashierAccessGroups.
                        var cashierGroupsResult = await EntityCache.Business.Global.StimulQueryBusiness.SaveAsync(ContextGuid,
                                                                                         filter.CashierAccessGroupGuids, token, tranName).ConfigureAwait(false);
                        if (!cashierGroupsResult.HasError)
                            CashierGroups = cashierGroupsResult.value;
                        await context.SaveChangesAsync(token).ConfigureAwait(false);
                    }
                    else
                        CashierGroups = -1;

                    // These seven parameters are always sent. Each parameter added below is sent
                    // only when its filter value is set, so the procedure sees it as absent
                    // otherwise.
                    var sqlParam = new List<SqlParameter>()
                    {
                        new SqlParameter("@SearchString", str),
                        new SqlParameter("@SearchOption", (short)(filter?.ProductSearchOption ?? ProductSearchOption.None)),
                        new SqlParameter("@Groups", Groups),
                        new SqlParameter("@StartWord", startStr),
                        new SqlParameter("@EndWord", endStr),
                        new SqlParameter("@isLoadJustParent", filter?.LoadJustParents ?? true),
                        new SqlParameter("@CashierAccessGroups", CashierGroups),
                    };

                    if (depotGuid != null)
                        sqlParam.Add(new SqlParameter("@depotGuid", depotGuid));
                    if (guid != null)
                        sqlParam.Add(new SqlParameter("@guid", guid));
                    if (filter?.Status != null)
                        sqlParam.Add(new SqlParameter("@status", filter.Status.Value));
                    if (filter?.IsTax != null)
                        sqlParam.Add(new SqlParameter("@isTax", filter.IsTax.Value));
                    // MasterGuid and TaxClassGuid are skipped both when null and when Guid.Empty.
                    // MaxCount is sent only above zero; with a null filter the lifted comparison
                    // is false.
                    if (filter?.MasterGuid != null && filter.MasterGuid != Guid.Empty)
                        sqlParam.Add(new SqlParameter("@masterGuid", filter.MasterGuid.Value));
                    if (filter?.MaxCount > 0)
                        sqlParam.Add(new SqlParameter("@maxCount", filter.MaxCount));
                    if (filter?.CreationDate != null)
                        sqlParam.Add(new SqlParameter("@CreationDate", filter.CreationDate));
                    if (filter?.HasDiscount != null)
                        sqlParam.Add(new SqlParameter("@HasDiscount", filter.HasDiscount));
                    if (filter?.TaxClassGuid != null && filter.TaxClassGuid != Guid.Empty)
                        sqlParam.Add(new SqlParameter("@TaxClassGuid", filter.TaxClassGuid));
                    if (filter?.IsSpecial != null)
                        sqlParam.Add(new SqlParameter("@IsSpecial", filter.IsSpecial));


                    // The current cashier is read only to decide whether NameForDisplay replaces
                    // Name for each row. With no cashier or no such setting, the plain Name is
                    // kept.
                    var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token, tranName).ConfigureAwait(false);


                    // A cancellation seen here, or just after the reader opens, returns the empty
                    // list instead of throwing; inside the read loop it throws instead.
                    if (token.IsCancellationRequested) return res;

                    using (var dr = await context.ExecuteReaderAsync("sp_Acc_Product_SelectAll",
                                    sqlParam, tranName, token,
                                    CommandType.StoredProcedure)
                                    .ConfigureAwait(false))
                    {
                        if (token.IsCancellationRequested) return res;

                        while (await dr.ReadAsync(token).ConfigureAwait(false))
                        {
                            token.ThrowIfCancellationRequested();
                            // Rows are mapped with detail columns loaded, since isLoadDets
                            // defaults to true. That makes Amount, OrderPoint, Sell1 and
                            // TolidFormulaGuid available to the filters and sort below.
                            var item = LoadDataFromReader(dr, ContextGuid,
                                                          isLoadNameForDisplay: cashier?.Settings?.Products?.ShowNameForDisplayAgainstName ?? false);

                            // Each item gets a reference to the filter's Order; the
                            // HasOrderQuantity filter further down reads the same Order.
                            if (filter?.Order != null) item.Order = filter.Order;

                            res.Add(item);
                        }

                        //-------- بخش بارکد------
                        if (filter?.LoadBarcodeInsteadOfCode ?? false)
                        {
                            // Loads every barcode of the context, groups them by product, keeps
                            // the one with the lowest Ordinal, then narrows them to products
                            // present in res. Example: a product with barcodes at Ordinal 2 and 0
                            // shows the Ordinal 0 code as IdProduct and CodeForDisplay, replacing
                            // the Code the loader set. An empty BarCode leaves the item as it was.
                            var lstBarcodes = (await BarcodeBusiness.GetAllAsync(ContextGuid, token, tranName)
                                                                    .ConfigureAwait(false))
                                                                    .GroupBy(p => p.PrdGuid)
                                                                    .Select(p => p.OrderBy(x => x.Ordinal)
                                                                    .FirstOrDefault())
                                                                    .ToList();
                            if (lstBarcodes != null && lstBarcodes.Any())
                            {
                                if (res?.Any() ?? false)
                                {
                                    var prdGuids = res.Select(q => q.Guid).ToList();
                                    lstBarcodes = lstBarcodes.Where(q=> prdGuids.Contains(q.PrdGuid)).ToList();
                                    if (lstBarcodes != null && lstBarcodes.Any())
                                    foreach (var barcode in lstBarcodes)
                                    {
                                        // SingleOrDefault throws if res holds two items with the
                                        // same Guid, and that exception goes to the general catch.
                                        var item = res.SingleOrDefault(p => p.Guid == barcode.PrdGuid);
                                        if (item != null)
                                            if (!string.IsNullOrEmpty(barcode?.BarCode))
                                            {
                                                item.IdProduct = barcode.BarCode;
                                                item.CodeForDisplay = item.IdProduct;
                                            }
                                    }
                                }
                            }
                        }
                        //--------------پایان بخش بارکد-------------

                        token.ThrowIfCancellationRequested();
                        //اگر میخواهد چک کند که موجودی دارد یا خیر
                        if (filter?.HasAmount != null)
                        {
                            // HasAmount true keeps items with Amount above zero; false keeps zero
                            // or negative; null skips the filter. These filters run before
                            // composite amounts are added, so a composite item is judged on the
                            // Amount the procedure returned.
                            if (filter.HasAmount.Value)
                                res = res?.Where(q => q.Amount > 0)?.ToList();
                            else
                                res = res?.Where(q => q.Amount <= 0)?.ToList();
                        }

                        token.ThrowIfCancellationRequested();
                        //بدست آوردد آنهایی که زیر سفارس مجدد هستند
                        if (filter?.UnderOrderPoint ?? false)
                        {
                            // Keeps items whose Amount is strictly below OrderPoint; an item
                            // exactly at its OrderPoint is dropped.
                            res = res?.Where(q => q.Amount < q.OrderPoint)?.ToList();
                        }

                        // The Kind and ServerStatus filters apply only to non-empty lists; a null
                        // or empty list means no restriction.
                        token.ThrowIfCancellationRequested();
                        //فیلتر انواع کالاها
                        if (filter?.KindList != null && filter.KindList.Any())
                            res = res?.Where(q => filter.KindList.Contains(q.Kind))?.ToList();

                        if (filter?.ServerStatusList != null && filter.ServerStatusList.Any())
                            res = res?.Where(q => filter.ServerStatusList.Contains(q.ServerStatus))?.ToList();

                        token.ThrowIfCancellationRequested();
                        //فیلتر کالاهایی که در سفارش ها هستند
                        if (filter?.HasOrderQuantity ?? false)
                        {
                            // Keeps items that appear with a positive Quantity in the order's
                            // ListKala. When the order is missing or has no such line,
                            // productGuids is null or empty and the list is left unfiltered rather
                            // than emptied.
                            var productGuids = filter?.Order?.ListKala?.Where(q => q.Quantity > 0)
                                .Select(q => q.ProductGuid).ToList();
                            if (productGuids?.Any() ?? false)
                                res = res?.Where(q => productGuids.Contains(q.Guid))?.ToList();
                        }

                        // Composite amounts are worked out only when no specific product guid was
                        // asked for. For a single-guid request, amounts stay as the procedure
                        // returned them.
                        token.ThrowIfCancellationRequested();
                        //فیلتر کالاهای ریز یک مواد اولیه
                        if ((guid ?? Guid.Empty) == Guid.Empty)
                        {
                            // Each composite item is updated in place, and its ingredients are looked
                            // up in this same filtered list first.
                            var lst = res?.Where(q => q.Kind == EnProductKind.CompositeProduct)?.ToList();
                            // The updates are awaited one after another in list order. A composite
                            // that is itself an ingredient of a later composite therefore
                            // contributes its already raised Amount.
                            if (lst != null && lst.Any())
                                foreach (var det in lst)
                                    await UpdateCompositeAmountsAsync(context, det, res, depotGuid, token, tranName)
                                        .ConfigureAwait(false);
                        }

                        //مرتب سازی
                        if (filter?.Sort != null)
                        {
                            // Each listed sort returns a new ordered list from inside the using
                            // and try, so the reader is still disposed and the finally still runs.
                            // A Sort value not listed falls through, and res is returned in
                            // procedure order.
                            switch (filter.Sort)
                            {
                                case ProductSort.AmountAsc:
                                    return res?.OrderBy(q => q.Amount).ToList();
                                case ProductSort.AmountDesc:
                                    return res?.OrderByDescending(q => q.Amount).ToList();
                                case ProductSort.CodeAsc:
                                    return res?.OrderBy(q => q.Code).ToList();
                                case ProductSort.CodeDesc:
                                    return res?.OrderByDescending(q => q.Code).ToList();
                                case ProductSort.NameAsc:
                                    return res?.OrderBy(q => q.Name).ToList();
                                case ProductSort.NameDesc:
                                    return res?.OrderByDescending(q => q.Name).ToList();
                                case ProductSort.PriceAsc:
                                    return res?.OrderBy(q => q.Sell1).ToList();
                                case ProductSort.PriceDesc:
                                    return res?.OrderByDescending(q => q.Sell1).ToList();
                            }
                        }
                    }


                    //بازگشت
                    return res;
                }
                catch (OperationCanceledException) { throw; }
                catch (SqlException except)
                {
                    // Both SqlClient exception types are handled the same way:
                    // HandleSqlUserCancelledException sees them first, then they are logged and
                    // rethrown.
                    Utilities.HandleSqlUserCancelledException(except);
                    WebErrorLog.Instance.StartLog(except);
                    throw;
                }
                catch (Microsoft.Data.SqlClient.SqlException ex)
                {
                    Utilities.HandleSqlUserCancelledException(ex);
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                catch (Exception except)
                {
                    // Any other exception is logged and rethrown only when cancellation was not
                    // requested. Otherwise it is swallowed, and the method ends at the final
                    // return with whatever res held.
                    if (!token.IsCancellationRequested)
                    {
                        WebErrorLog.Instance.StartLog(except);
                        throw;
                    }
                }
                finally
                {
                    // Disposal depends only on tranName being empty, matching how the context was
                    // obtained at the start.
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }

                return res;
            }
        }
        //_________________________________________________________________________________________________________________
        /// <summary>
        /// ساخت الگوی جستجوی یک کلمه بر اساس محل جستجو
        /// </summary>
        /// <param name="word"></param>
        /// <param name="searchLocation"></param>
        /// <returns></returns>
        private string GetWord(string word, SearchLocation? searchLocation)
        {
            try
            {
                // Turns one word into a pattern: FirstWord appends %, LastWord prepends it, Exact
                // keeps the word, and any other value, null included, wraps it on both sides
                // ("tea" becomes "%tea%"). GetAllAsync calls it for each word and builds startStr
                // and endStr itself with the same rules.
                if (searchLocation == SearchLocation.FirstWord)
                    return word + "%";
                if (searchLocation == SearchLocation.Exact)
                    return word;
                if (searchLocation == SearchLocation.LastWord)
                    return "%" + word;
                return "%" + word + "%";
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception except)
            {
                Utilities.HandleSqlUserCancelledException(except);
                WebErrorLog.Instance.StartLog(except);
                throw;
            }
        }
        //_________________________________________________________________________________________________________________
        /// <summary>
        /// انتخاب کالاهایی که بدون کد هستند
        /// </summary>
        /// <returns></returns>
        public override async Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySkuAsync(CancellationToken token,
            string tranName)
        {
            // Selects products whose Sku text still equals their own Guid cast to nvarchar. Rows
            // are mapped with isLoadDets false, so Amount, prices, group names and
            // TolidFormulaGuid keep their defaults.
            var context =
                (await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext);

            var res = new List<ProductCompactBusiness>();
            try
            {
                const string sql = @"Select * from Acc_Product where Sku=CAST(Guid As nvarchar(100))";

                using (var dr = await context.ExecuteReaderAsync(sql, null, tranName, token, CommandType.Text)
                                      .ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        res.Add(LoadDataFromReader(dr, ContextGuid, false));
                    }

                    // The reader is closed explicitly before the using disposes it. The list is
                    // returned after the using ends, ahead of the finally that may dispose the
                    // context.
                    dr.Close();
                }
                return res;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception except)
            {
                Utilities.HandleSqlUserCancelledException(except);
                WebErrorLog.Instance.StartLog(except);

                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        public override async Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySlugAsync(CancellationToken token,
            string tranName)
        {
            // Same as the Sku query but compares Slug with the Guid text; detail columns are
            // skipped the same way.
            var context =
                (await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext);

            var res = new List<ProductCompactBusiness>();
            try
            {
                const string sql = @"Select * from Acc_Product where Slug=CAST(Guid As nvarchar(100))";

                using (var dr = await context.ExecuteReaderAsync(sql, null, tranName, token, CommandType.Text)
                                      .ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        res.Add(LoadDataFromReader(dr, ContextGuid, false));
                    }

                    dr.Close();
                }
                return res;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception except)
            {
                Utilities.HandleSqlUserCancelledException(except);
                WebErrorLog.Instance.StartLog(except);

                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }
        //_________________________________________________________________________________________________________________
        /// <summary>
        /// گزارش قیمت محصولات
        /// </summary>
        /// <param name="config"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public override async Task<IEnumerable<ProductPriceReportBusiness>> GetAllProductPriceModelAsync(
            ProductPriceReportConfig config,
            CancellationToken token, string tranName)
        {

            // Builds the price report: it reads price rows from sp_Products_Discount and keeps
            // those that name a product. It then groups them per product and joins them to the
            // active products. Null, not an empty list, is returned on cancellation or disposal,
            // or when no price rows, no products or no joined rows remain.
            var context =
                (await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext);

            try
            {
                // A null config throws ArgumentException, which the catch logs and rethrows.
                if (config == null)
                {
                    throw new ArgumentException("Config Is Null !!");
                }

                var Prices = new List<PriceRelationModel>();

                // RefrencedId and IsKardexMeyar are passed unchanged as the two procedure
                // parameters.
                List<SqlParameter> param = new List<SqlParameter>()
                {
                    new SqlParameter("@RefrenceId",config.RefrencedId),
                    new SqlParameter("@Meyar_Kardex",config.IsKardexMeyar),
                };

                using (var dr = await context.ExecuteReaderAsync("sp_Products_Discount",
                                    param, tranName, token,
                                    CommandType.StoredProcedure)
                    .ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        // Cancellation or disposal during the read returns null rather than a
                        // partial report.
                        if (IsDisposed || token.IsCancellationRequested) return null;

                        Prices.Add(LoadDataFromReader(dr));
                    }
                    Prices = Prices?.Where(q => q.ProductGuid != Guid.Empty)?.ToList();

                    if (Prices == null || !Prices.Any() || IsDisposed || token.IsCancellationRequested) return null;


                    // Products come from the business layer with LoadJustParents false and Status
                    // true, so child items are included. This call is not passed the token or
                    // tranName.
                    var products = await ProductCompactBusiness.GetAllAsync(ContextGuid,
            EnSystem.Accounting, new ProductCompactFilter { LoadJustParents = false, Status = true }).ConfigureAwait(false);


                    if (products == null || (!products.Any()) || IsDisposed || token.IsCancellationRequested) return null;

                    // Grouping gives each product one entry holding all its price rows; for
                    // example, three level rows for one product become one entry with a three-item
                    // Prices list.
                    var localPrice = Prices
                        .GroupBy(q => q.ProductGuid).Select(q => new { ProductGuid = q.Key, Prices = q.ToList() });

                    // The join is inner, so products without price rows and price rows without a
                    // loaded product are both dropped. The query is lazy: Any below runs it once,
                    // and ToList runs it again to build the report objects.
                    var res = products
                        .Join(localPrice, prd => prd.Guid, price => price.ProductGuid,
                            (prd, price) => new { prd, price })
                        .Select(q => new ProductPriceReportContainer(q.prd, q.price.Prices));


                    if (res == null || !res.Any() || IsDisposed || token.IsCancellationRequested) return null;

                    var det = res?.Select(q => new ProductPriceReportBusiness(ContextGuid, q, config));

                    return det?.ToList();
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception except)
            {
                Utilities.HandleSqlUserCancelledException(except);
                WebErrorLog.Instance.StartLog(except);

                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }
        //_________________________________________________________________________________________________________________
        /// <summary>
        /// GetByCode کالایی خاص بر اساس
        /// </summary>
        /// <param name="depotGuid">شماره انبار کالا</param>
        /// <param name="code">کد کالا</param>
        /// <param name="token"></param>
        /// <returns></returns>
        public override async Task<ProductCompactBusiness> GetAsync(Guid? depotGuid, string code, bool? status,
            CancellationToken token, string tranName)
        {
            // Looks a product up by code through sp_Acc_Product_GetByCode, then swaps in its
            // lowest-Ordinal barcode as IdProduct and CodeForDisplay. When no product matches, the
            // raw code is tried as a barcode. The owning product is then loaded through the guid
            // overload of GetAsync.
            using (new JaegerMonitor())
            {
                var context =
                (await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext);

                ProductCompactBusiness res = null;
                try
                {
                    // A null code is sent as an empty string; otherwise FixString runs and
                    // surrounding whitespace is trimmed. The barcode fallback further down
                    // compares against the untrimmed code.
                    var sqlParam = new List<SqlParameter>
                    {
                        new SqlParameter("@code", code == null ? "" : Text.FixString(code)?.TrimStart().TrimEnd() ?? "")
                    };


                    // A null or empty depot guid sends no @depotGuid, and a null status sends no
                    // @status.
                    if (depotGuid != null && depotGuid != Guid.Empty)
                        sqlParam.Add(new SqlParameter("@depotGuid", depotGuid.Value));
                    if (status != null) sqlParam.Add(new SqlParameter("@status", status.Value));


                    using (var dr = await context.ExecuteReaderAsync("sp_Acc_Product_GetByCode",
                                        sqlParam, tranName, token,
                                        CommandType.StoredProcedure)
                                                 .ConfigureAwait(false))
                    {
                        // Only the first row is read; any further rows are ignored.
                        if (await dr.ReadAsync(token).ConfigureAwait(false))
                        {
                            res = LoadDataFromReader(dr, ContextGuid);
                        }

                        // The reader is closed before the Barcodes queries that follow on the same
                        // context.
                        dr.Close();

                        // Cancellation or disposal at this point returns the product without
                        // barcode substitution.
                        if (token.IsCancellationRequested || IsDisposed) return res;

                        if (res != null)
                        {
                            var lstBarcodes = await context.Barcodes.Where(q => q.PrdGuid == res.Guid).ToListAsync(token).ConfigureAwait(false);

                            if (lstBarcodes != null && lstBarcodes.Any())
                            {
                                var barcode = lstBarcodes.OrderBy(q => q.Ordinal)?.FirstOrDefault();
                                if (barcode != null)
                                {
                                    res.IdProduct = barcode.BarCode;
                                    res.CodeForDisplay = barcode.BarCode;
                                }
                            }
                        }
                        else
                        {
                            // SingleOrDefaultAsync throws when more than one barcode row has
                            // exactly this text, and the catch below logs and rethrows that. No
                            // match leaves res null.
                            var barcode =await context.Barcodes.SingleOrDefaultAsync(q => q.BarCode == code, token).ConfigureAwait(false);

                            if (barcode != null)
                            {
                                // The fallback passes on status and the same tranName; its result,
                                // possibly null, becomes the answer.
                                var productfroZbarcode = await GetAsync(barcode.PrdGuid, status,token,tranName);
                                res = productfroZbarcode;
                            }
                        }
                    }
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception except)
                {
                    Utilities.HandleSqlUserCancelledException(except);
                    WebErrorLog.Instance.StartLog(except);

                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }

                return res;
            }
        }

        public override async Task<ReturnedSaveFuncInfo> UpdateGroupOfProductsAsync(List<Guid> groups, List<Guid> products, CancellationToken token,
            string tranName)
        {
            // Assigns every product to every group. The pairs are stored through
            // StimulQueryBusiness, and the returned value is passed as @RefId to
            // sp_acc_Product_UpdateGroups. Both lists must be non-empty; otherwise
            // InvalidOperationException is thrown, logged and rethrown.
            using (new JaegerMonitor())
            {
                var context = (await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext);
                try
                {
                    ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                    if (!(products?.Any() ?? false))
                        throw new InvalidOperationException("products?.Any() ?? false // there is no product for update");
                    if (!(groups?.Any() ?? false))
                        throw new InvalidOperationException("groups?.Any() ?? false // there is no group for update");

                    List<StimulQueryComlpexRecord> lstGroupsInStimul = new List<StimulQueryComlpexRecord>();

                    // The nested loops form the cross product: 2 products and 3 groups give 6
                    // records. Each has the product in Guid, the group guid as text in SecondKey
                    // and Id 0. Duplicate guids in either list produce duplicate records.
                    for (int i = 0; i < products.Count; i++)
                    {
                        for (int j = 0; j < groups.Count; j++)
                        {
                            lstGroupsInStimul.Add(new StimulQueryComlpexRecord()
                            {
                                Guid = products[i],
                                SecondKey = groups[j].ToString(),
                                Id = 0,
                            });
                        }
                    }

                    var res = await EntityCache.Business.Global.StimulQueryBusiness.SaveAsync(ContextGuid, lstGroupsInStimul, token, tranName).ConfigureAwait(false);
                    // If the save reports an error, the result is returned without saving changes
                    // or running the procedure, so no product changes group.
                    ret.AddReturnedValue(res);
                    if (ret.HasError) return ret;

                    // Pending context changes are saved before the procedure receives res.value.
                    await context.SaveChangesAsync(token).ConfigureAwait(false);

                    List<SqlParameter> prm = new List<SqlParameter>()
                    {
                        new SqlParameter("@RefId", res.value),
                    };

                    ret.AddReturnedValue(
                        await context.ExecuteNoneQueryAsync("sp_acc_Product_UpdateGroups",
                            prm, tranName, token, "", CommandType.StoredProcedure).ConfigureAwait(false));


                    return ret;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception except)
                {
                    // Unlike the other methods, this catch logs without calling
                    // HandleSqlUserCancelledException first.
                    WebErrorLog.Instance.StartLog(except);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        private async Task UpdateCompositeAmountsAsync(Acc_ModelContext c,
            ProductCompactBusiness item,
            List<ProductCompactBusiness> list,
            Guid? depotGuid,
            CancellationToken token,
            string tranName)
        {
            try
            {
                // Raises a composite item's Amount by how many formula batches its ingredients
                // allow, each ratio rounded to three places. Items without a formula guid or
                // without ingredient rows are left unchanged, as are items when cancellation or
                // disposal is seen.
                if (token.IsCancellationRequested || IsDisposed) return;

                if ((item?.TolidFormulaGuid ?? Guid.Empty) == Guid.Empty) return;
                var mavads = await c.TolidFormulaMavads.Where(q => q.MasterGuid == item.TolidFormulaGuid.Value)
                .ToListAsync(token);
                if (mavads == null || (!mavads.Any())) return;

                // newAmount holds the smallest per-ingredient ratio seen so far. Null means none
                // yet, and it stays null only if every ingredient row is null.
                decimal? newAmount = null;

                foreach (var mavad in mavads)
                    //اگر مواد اولیه وارد شد مبلغ محاسبه شده
                    if (mavad != null)
                    {
                        decimal fAmount = 0;
                        // An ingredient found in the list uses its list Amount. Otherwise stock is
                        // summed from PrdAnbarRelation for the given depot, or across all depots
                        // when depotGuid is null or empty.
                        var prd = list?.SingleOrDefault(q => q.Guid == mavad.ProductGuid);
                        if (prd != null)
                            fAmount = prd.Amount;
                        else
                            fAmount = await c.PrdAnbarRelation.Where(q => q.PrdGuid == mavad.ProductGuid &&
                                                                          ((depotGuid ?? Guid.Empty) == Guid.Empty ||
                                                                           q.AnbarGuid == depotGuid.Value))
                            .SumAsync(q => q.Amount, token).ConfigureAwait(false);

                        // Example: ingredient A needs Quantity 2 with 10 in stock, giving 5;
                        // ingredient B needs 0.5 with 1 in stock, giving 2. The minimum, 2, is
                        // added, so an Amount of 3 becomes 5. A Quantity of zero makes the decimal
                        // division throw, which the catch logs and rethrows.
                        var fromMasterAmount = Math.Round(fAmount / mavad.Quantity, 3);
                        if (fromMasterAmount < newAmount || newAmount == null)
                            newAmount = fromMasterAmount;
                    }

                // The result is added to the Amount the procedure returned for the composite, not
                // assigned over it.
                item.Amount += newAmount ?? 0;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception except)
            {
                Utilities.HandleSqlUserCancelledException(except);
                WebErrorLog.Instance.StartLog(except);
                throw;
            }
        }
        //_________________________________________________________________________________________________________________
        /// <summary>
        /// انتخاب کالاهایی که بدون کد هستند
        /// </summary>
        /// <returns></returns>
        public override async Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySkuOrSlugAsync(CancellationToken token,
            string tranName)
        {
            // Returns products whose Slug or Sku still equals their Guid text, so a row matching
            // both appears once. Detail columns are skipped as in the single-column queries.
            var context =
                (await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext);

            var res = new List<ProductCompactBusiness>();
            try
            {
                const string sql = @"Select * from Acc_Product where Slug=CAST(Guid As nvarchar(100)) Or Sku=CAST(Guid As nvarchar(100))";

                using (var dr = await context.ExecuteReaderAsync(sql, null, tranName, token, CommandType.Text)
                                        .ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        res.Add(LoadDataFromReader(dr, ContextGuid, false));
                    }

                    dr.Close();
                }
                return res;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception except)
            {
                Utilities.HandleSqlUserCancelledException(except);
                WebErrorLog.Instance.StartLog(except);

                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }
        //_________________________________________________________________________________________________________________

        /// <summary>
        /// کالاهایی که تعداد در کارتکس پدر آنها اشتبام است با تعداد کالا
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public override async Task<IEnumerable<ProductInvalidParentKardexModel>> GetInvalidParentProductKardexAsync(CancellationToken token,
            string tranName)
        {
            // Reads every row of sp_Acc_Product_SelectInvalidParentKardex, which takes no
            // parameters, through LoadInvalidParentKardexMadel.
            var context =
                (await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext);

            var res = new List<ProductInvalidParentKardexModel>();
            try
            {

                using (var dr = await context.ExecuteReaderAsync("sp_Acc_Product_SelectInvalidParentKardex", null, tranName, token, CommandType.StoredProcedure)
                                      .ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        res.Add(LoadInvalidParentKardexMadel(dr));
                    }

                    dr.Close();
                    return res;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception except)
            {
                Utilities.HandleSqlUserCancelledException(except);
                WebErrorLog.Instance.StartLog(except);

                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        //_________________________________________________________________________________________________________________
        /// <summary>
        /// کپسوله کردن دیتای خواند شده
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private PriceRelationModel LoadDataFromReader(DbDataReader dr)
        {
            // Maps one sp_Products_Discount row; a DBNull column is skipped and leaves the model
            // default. LevelGuid fills PriceLevelGuid and Modified fills LastProductPriceModified.
            // Casts are exact unboxing, so Ordinal must arrive as smallint and the money columns
            // as decimal; otherwise an InvalidCastException is logged and rethrown.
            PriceRelationModel item = new PriceRelationModel();

            try
            {
                if (dr["Guid"] != DBNull.Value) item.Guid = (Guid)dr["Guid"];
                if (dr["ProductGuid"] != DBNull.Value) item.ProductGuid = (Guid)dr["ProductGuid"];
                if (dr["LevelGuid"] != DBNull.Value) item.PriceLevelGuid = (Guid)dr["LevelGuid"];
                if (dr["Price"] != DBNull.Value) item.Price = (decimal)dr["Price"];
                if (dr["Quantity"] != DBNull.Value) item.Quantity = (decimal)dr["Quantity"];
                if (dr["Profit"] != DBNull.Value) item.Profit = (decimal)dr["Profit"];
                if (dr["KasrRial"] != DBNull.Value) item.KasrRial = (decimal)dr["KasrRial"];
                if (dr["KardexPrice"] != DBNull.Value) item.KardexPrice = (decimal)dr["KardexPrice"];
                if (dr["Ordinal"] != DBNull.Value) item.Ordinal = (short)dr["Ordinal"];
                if (dr["Modified"] != DBNull.Value) item.LastProductPriceModified = (DateTime)dr["Modified"];
                return item;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception except)
            {
                Utilities.HandleSqlUserCancelledException(except);
                WebErrorLog.Instance.StartLog(except);
                throw;
            }
        }
        /// <summary>
        /// LoadDataFromReader کپسوله کردن دیتای خواند شده و تبدیل آن به مدل صفحه بندی شده
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="contextGuid"></param>
        /// <returns></returns>
        private ProductCompactBusiness LoadDataFromReader(DbDataReader dr, string contextGuid, bool isLoadDets = true, bool isLoadNameForDisplay = false)
        {
            // Maps one product row by column name. Columns outside the isLoadDets and
            // isLoadNameForDisplay blocks are always read, so a result set missing one of them
            // makes the reader's indexer throw.
            var item = new ProductCompactBusiness(contextGuid);
            try
            {
                if (dr["Guid"] != DBNull.Value) item.Guid = (Guid)dr["Guid"];
                if (dr["Modified"] != DBNull.Value) item.Modified = (DateTime)dr["Modified"];
                if (dr["IdProduct"] != DBNull.Value) item.IdProduct = dr["IdProduct"].ToString();
                if (dr["Code"] != DBNull.Value)
                {
                    // CodeForDisplay starts as the numeric Code. The barcode steps in GetAllAsync
                    // and GetAsync may later replace it with a barcode string.
                    item.Code = (long)dr["Code"];
                    item.CodeForDisplay = item.Code;
                }

                if (dr["Description"] != DBNull.Value) item.Description = dr["Description"].ToString();
                if (dr["DiscountPercent"] != DBNull.Value) item.DiscountPercent = (decimal)dr["DiscountPercent"];
                if (dr["IsTax"] != DBNull.Value) item.IsTax = (bool)dr["IsTax"];
                // Type is unboxed straight to its enum, which only succeeds when the column's
                // boxed type matches the enum's underlying type. Kind and ServerStatus are first
                // unboxed as short.
                if (dr["Type"] != DBNull.Value) item.Type = (EnProductType)dr["Type"];
                if (dr["Name"] != DBNull.Value) item.Name = dr["Name"].ToString();
                if (dr["Pic"] != DBNull.Value) item.Pic = dr["Pic"].ToString();
                if (dr["Special"] != DBNull.Value) item.Special = (bool)dr["Special"];
                if (dr["Status"] != DBNull.Value) item.Status = (bool)dr["Status"];
                // V2Qt, OrderPoint, Amount and Weight are converted through their string form with
                // ParseToDecimal instead of being unboxed.
                if (dr["V2Qt"] != DBNull.Value)
                    item.V2Qt = Utilities.ParseToDecimal(dr["V2Qt"].ToString());
                if (dr["GuidVahed"] != DBNull.Value) item.GuidVahed = (Guid)dr["GuidVahed"];
                if (dr["V2Guid"] != DBNull.Value) item.V2Guid = (Guid)dr["V2Guid"];
                // ImageList is split on commas into ImageListData.
                if (dr["ImageList"] != DBNull.Value) item.ImageListData = Text.SplitString(dr["ImageList"].ToString(), ",");
                if (dr["OrderPoint"] != DBNull.Value)
                    item.OrderPoint = Utilities.ParseToDecimal(dr["OrderPoint"].ToString());
                if (dr["ServerStatus"] != DBNull.Value) item.ServerStatus = (ServerStatusForClient)(short)dr["ServerStatus"];

                if (dr["Kind"] != DBNull.Value) item.Kind = (EnProductKind)(short)dr["Kind"];
                if (dr["MasterGuid"] != DBNull.Value) item.MasterGuid = (Guid)dr["MasterGuid"];
                if (dr["TaxGuid"] != DBNull.Value) item.TaxGuid = (Guid)dr["TaxGuid"];

                if (dr["DiscountStartDate"] != DBNull.Value) item.DiscountStartDate = (DateTime)dr["DiscountStartDate"];
                if (dr["DiscountEndDate"] != DBNull.Value) item.DiscountEndDate = (DateTime)dr["DiscountEndDate"];
                if (dr["DiscountPrice"] != DBNull.Value) item.DiscountPrice = (decimal)dr["DiscountPrice"];


                // This block is read only when isLoadDets is true. The empty Sku and Slug queries
                // pass false, so for them these fields keep their defaults.
                if (isLoadDets)
                {
                    if (dr["Amount"] != DBNull.Value)
                        item.Amount = Utilities.ParseToDecimal(dr["Amount"].ToString());
                    if (dr["VahedName"] != DBNull.Value) item.VahedName = dr["VahedName"].ToString();


                    if (dr["Weight"] != DBNull.Value) item.Weight = Utilities.ParseToDecimal(dr["Weight"].ToString());
                    if (dr["GroupName"] != DBNull.Value) item.GroupName = dr["GroupName"].ToString();
                    if (dr["GroupShortName"] != DBNull.Value) item.GroupShortName = dr["GroupShortName"].ToString();
                    if (dr["Sell1"] != DBNull.Value) item.Sell1 = (decimal)dr["Sell1"];
                    if (dr["Sell2"] != DBNull.Value) item.Sell2 = (decimal)dr["Sell2"];

                    if (dr["IsDependentOnCurrency"] != DBNull.Value) item.IsDependentOnCurrency = (bool)dr["IsDependentOnCurrency"];

                    if (dr["TolidFormulaGuid"] != DBNull.Value) item.TolidFormulaGuid = (Guid)dr["TolidFormulaGuid"];

                }

                // NameForDisplay replaces Name only when the flag is on and the column holds a
                // non-empty string; otherwise the Name read above stays.
                if (isLoadNameForDisplay)
                    if (dr["NameForDisplay"] != DBNull.Value)
                    {
                        var name = dr["NameForDisplay"].ToString();
                        if (!string.IsNullOrEmpty(name)) item.Name = name;
                    }

                return item;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception except)
            {
                Utilities.HandleSqlUserCancelledException(except);
                WebErrorLog.Instance.StartLog(except);
                throw;
            }
        }
        /// <summary>
        /// کپسوله کردن دیتای خوانده شده در مدل اصلی
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private ProductInvalidParentKardexModel LoadInvalidParentKardexMadel(DbDataReader dr)
        {

            // Maps one invalid-kardex row. Name fills ProductName, and Code must arrive as bigint
            // to unbox as long.
            try
            {
                var item = new ProductInvalidParentKardexModel();

                if (dr["ProductGuid"] != DBNull.Value) item.ProductGuid = (Guid)dr["ProductGuid"];
                if (dr["Name"] != DBNull.Value) item.ProductName = dr["Name"].ToString();
                if (dr["Code"] != DBNull.Value) item.Code = (long)dr["Code"];
                if (dr["Description"] != DBNull.Value) item.Description = dr["Description"].ToString();
                if (dr["DepotGuid"] != DBNull.Value) item.DepotGuid = (Guid)dr["DepotGuid"];
                if (dr["DepotName"] != DBNull.Value) item.DepotName = dr["DepotName"].ToString();

                return item;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception except)
            {
                Utilities.HandleSqlUserCancelledException(except);
                WebErrorLog.Instance.StartLog(except);
                throw;
            }
        }

        //_________________________________________________________________________________________________________________

        /// <summary>
        /// انتخاب کالاهایی که در وردپرس ارسال شده اند
        /// </summary>
        /// <returns></returns>
        public override async Task<IEnumerable<clsProuctWordPressLogModel>> GetAllWordPressLogAsync(CancellationToken token,
            string tranName)
        {
            // Reads every row of sp_Acc_Product_WordPressLog, which takes no parameters, into
            // clsProuctWordPressLogModel through LoadWordPressLogModel.
            var context =
                (await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext);

            var res = new List<clsProuctWordPressLogModel>();
            try
            {

                using (var dr = await context.ExecuteReaderAsync("sp_Acc_Product_WordPressLog", null, tranName, token, CommandType.StoredProcedure)
                                      .ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        res.Add(LoadWordPressLogModel(dr));
                    }

                    dr.Close();
                    return res;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception except)
            {
                Utilities.HandleSqlUserCancelledException(except);
                WebErrorLog.Instance.StartLog(except);

                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }



        /// <summary>
        /// کپسوله کردن دیتای خوانده شده در مدل اصلی
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private clsProuctWordPressLogModel LoadWordPressLogModel(DbDataReader dr)
        {

            try
            {
                // GroupGuid fills ProductGroupGuid and SendToWpTime fills SendToWordPressTime.
                // ProductKind and SentResult are unboxed directly to their enums, and LogCount
                // must arrive as int.
                var item = new clsProuctWordPressLogModel();

                if (dr["ProductGuid"] != DBNull.Value) item.ProductGuid = (Guid)dr["ProductGuid"];
                if (dr["ProductName"] != DBNull.Value) item.ProductName = dr["ProductName"].ToString();
                if (dr["ProductCode"] != DBNull.Value) item.ProductCode = (long)dr["ProductCode"];
                if (dr["ProductModified"] != DBNull.Value) item.ProductModified = (DateTime)dr["ProductModified"];
                if (dr["ProductKind"] != DBNull.Value) item.ProductKind = (EnProductKind)dr["ProductKind"];
                if (dr["GroupGuid"] != DBNull.Value) item.ProductGroupGuid = (Guid)dr["GroupGuid"];

                if (dr["SendToWpTime"] != DBNull.Value) item.SendToWordPressTime = (DateTime)dr["SendToWpTime"];
                if (dr["SentResult"] != DBNull.Value) item.SentResult = (ReturnedState)dr["SentResult"];
                if (dr["SentDescription"] != DBNull.Value) item.SentDescription = dr["SentDescription"].ToString();
                if (dr["LogCount"] != DBNull.Value) item.LogCount = (int)dr["LogCount"];

                return item;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception except)
            {
                Utilities.HandleSqlUserCancelledException(except);
                WebErrorLog.Instance.StartLog(except);
                throw;
            }
        }
    }
}
