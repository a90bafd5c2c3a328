/*
 * Loads product rows from SQL Server through stored procedures and plain SELECT statements, and
 * runs group and sell-price updates. Two LoadDataFromReader overloads turn reader rows into
 * ProductCompactBusiness or ProductPriceReportBusiness objects. Every public method gets a context
 * from dbContext for the given transaction name and disposes it in its finally block only when
 * that name is null or empty. GetAllAsync is the main path: it turns the filter's search text into
 * LIKE patterns, turns a group list into an int through StimulQueryBusiness.SaveAsync, calls
 * sp_Acc_Product_SelectAll, then filters and sorts the rows in memory. Failures are logged with
 * Serilog and then rethrown, except in UpdateGroupOfProductsAsync, which records them in its
 * result, and in a few cancellation cases in GetAllAsync.
 */
#nullable disable
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Filters;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Packets;
using PacketParser.Settings.Accounting.UserSettings;
using PacketParser.Settings.Accounting.UserSettings.Model;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Text;
using static PacketParser.Utilities;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Concrete product repository over the base class, which supplies the dbContext holder and the
    /// ContextGuid passed to every ProductCompactBusiness built here.
    /// </summary>
    internal class ProductCompactPersistenceRepository : ProductCompactPersistenceRepositoryBase
    {

        /// <summary>
        /// Hands the holder to the base class, and each method later asks it for a context by
        /// transaction name.
        /// </summary>
        public ProductCompactPersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// Returns the filtered list. If cancellation is seen before the query runs, the result is
        /// an empty list. Once rows are being read, cancellation makes it return null instead of a
        /// partial list, so callers must handle both.
        /// </summary>
        public override async Task<List<ProductCompactBusiness>> GetAllAsync(Guid? depotGuid, Guid? guid, Document Type, CancellationToken token, ProductCompactFilter filter, string tranName)
        {
            using var monitor = new JaegerMonitor("GetAllAsync");
            // Obtained before the try block so that the finally block can dispose it. The cast
            // assumes the holder hands out an Acc_ModelContext.
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            var res = new List<ProductCompactBusiness>();
            try
            {
                // A group list holding Guid.Empty is rejected, and the message lists every guid.
                // This exception goes to the general catch below, which rethrows it unless the
                // token is already cancelled.
                if (filter.GroupGuids != null && filter.GroupGuids.Contains(Guid.Empty))
                {
                    throw new Exception($"Group guids contais Empty value \r\n{string.Join(",", filter.GroupGuids)}");
                }

                // All three patterns default to empty strings, so @SearchString, @StartWord and
                // @EndWord are sent even when there is no search text.
                string startString = "";
                string endString = "";
                string searchString = "";
                if (!string.IsNullOrEmpty(filter.SearchText))
                {
                    // c is the count from the split on spaces alone. It is used only to spot the
                    // last token for an EndWith search.
                    var txtLst = SplitString(filter.SearchText, " ");
                    var i = 0;
                    var c = txtLst.Count;
                    // Tokens come from a second split using a much wider delimiter list, and
                    // Distinct means a repeated word adds only one pattern.
                    foreach (var item in SplitString(filter.SearchText, " /\\\r\n\t)(-_=+$#@*|><,`~'\":.?؟،;").Distinct())
                    {
                        // Empty tokens are skipped and do not advance i, so i counts only
                        // non-empty distinct tokens.
                        if (!string.IsNullOrEmpty(item))
                        {
                            i++;
                            var word = GetWord(item, filter.SearchLocation) ?? "";
                            // Each token's pattern is appended after a space. Example: with tokens
                            // red and shoe and a null or Contains location, searchString becomes
                            // "%red% %shoe%". With StartWith it becomes "red% shoe%".
                            searchString = string.IsNullOrEmpty(searchString) ? word : $"{searchString} {GetWord(item, filter.SearchLocation)}";

                            // For StartWith, the first token is also sent alone as a prefix
                            // pattern. Example: search text "red shoe" gives startString "red%".
                            if (i == 1 && filter.SearchLocation == SearchLocation.StartWith)
                                startString = $"{item}%";
                            // For EndWith, endString is set only when i reaches c. If the second
                            // split yields fewer non-empty distinct tokens than the space split, i
                            // never reaches c and endString stays empty.
                            if (i == c && filter.SearchLocation == SearchLocation.EndWith)
                                endString = $"%{item}";
                        }
                    }
                }
                // Stays 0 when no group guids were given or when SaveAsync reports an error. In
                // both cases 0 is what the procedure receives as @Groups.
                int groups = 0;
                if (filter.GroupGuids?.Any() == true)
                {
                    // Runs under the same transaction name and context guid as the query that
                    // follows, and the int it returns is passed to the procedure.
                    var result = await EntityCache.Business.Global.StimulQueryBusiness.SaveAsync(ContextGuid, filter.GroupGuids, token, tranName);
                    if (!result.HasError)
                    {
                        groups = result.value;
                    }
                }
                // These six parameters are always sent. A missing ProductSearchOption defaults to
                // Both and is sent as a short, and a missing LoadJustParents defaults to true.
                var ps = new List<SqlParameter>()
                {
                    new SqlParameter("@SearchString",searchString),
                    new SqlParameter("@SearchOption", (short)(filter.ProductSearchOption??ProductSearchOption.Both)),
                    new SqlParameter("@Groups",groups),
                    new SqlParameter("@StartWord", startString),
                    new SqlParameter("@EndWord",endString),
                    new SqlParameter("@isLoadJustParent", filter?.LoadJustParents??true),
                };
                // Optional filters are added to the call only when they have a value. Otherwise
                // they are left out of the call entirely instead of being sent as NULL.
                if (depotGuid.HasValue)
                    ps.Add(new SqlParameter("@depotGuid", depotGuid));
                if (guid.HasValue)
                    ps.Add(new SqlParameter("@guid", guid));
                if (filter.Status != null)
                    ps.Add(new SqlParameter("@status", filter.Status.Value));
                if (filter.IsTax != null)
                    ps.Add(new SqlParameter("@isTax", filter.IsTax.Value));
                // A null MasterGuid and Guid.Empty are both treated as "no master filter".
                if (filter?.MasterGuid != null && filter?.MasterGuid != Guid.Empty)
                    ps.Add(new SqlParameter("@masterGuid", filter.MasterGuid.Value));
                // A null MaxCount compares false against 0, so both null and values of 0 or less
                // leave @maxCount out.
                if (filter?.MaxCount > 0)
                    ps.Add(new SqlParameter("@maxCount", filter.MaxCount.Value));
                if (filter?.CreationDate != null)
                    ps.Add(new SqlParameter("@CreationDate", filter.CreationDate.Value));

                // Cancellation before the query runs returns the empty list and not null.
                if (token.IsCancellationRequested)
                    return res;

                using DbDataReader dr = await db.ExecuteReaderAsync(sql: "sp_Acc_Product_SelectAll", args: ps, transactionName: tranName, token: token);
                {
                    // The token is passed to ReadAsync, so a cancellation during a read can
                    // surface as OperationCanceledException. The first catch rethrows that
                    // unchanged.
                    while (await dr.ReadAsync(token))
                    {
                        // After rows have started arriving, each cancellation check discards the
                        // partial list and returns null. The later checks between filter stages do
                        // the same.
                        if (token.IsCancellationRequested)
                            return null;

                        // The three-argument overload is called with its default isLoadDets of
                        // true, so Amount is loaded and the stock filters below can use it.
                        var pro = LoadDataFromReader(dr, ContextGuid);
                        // When the filter carries an Order value, it is copied onto every product
                        // returned.
                        if (filter?.Order != null)
                            pro.Order = filter.Order;
                        res.Add(pro);
                    }
                    if (token.IsCancellationRequested)
                        return null;
                    // HasAmount has three states. Null means no stock filter, true keeps Amount
                    // greater than 0, and false keeps Amount of 0 or less. A product with Amount 0
                    // therefore appears only in the false set.
                    if (filter?.HasAmount != null)
                    {
                        if (filter.HasAmount == true)
                            res = res?.Where(q => q.Amount > 0).ToList();
                        else
                            res = res?.Where(q => q.Amount <= 0).ToList();
                    }
                    if (token.IsCancellationRequested)
                        return null;
                    // The comparison is strict. With OrderPoint 5, a product with Amount 4 is kept
                    // and one with Amount 5 is dropped.
                    if (filter?.UnderOrderPoint == true)
                        res = res?.Where(q => q.Amount < q.OrderPoint).ToList();
                    if (token.IsCancellationRequested)
                        return null;
                    // A null or empty KindList applies no kind filter. Otherwise only products
                    // whose Kind is in the list remain.
                    if (filter?.KindList?.Any() == true)
                        res = res?.Where(q => filter.KindList.Contains(q.Kind)).ToList();
                    if (token.IsCancellationRequested)
                        return null;
                    // Sorting runs after all the filters. Each listed ProductSort value returns a
                    // newly sorted list at once. Any other value falls through to the final
                    // return, which keeps the order the stored procedure produced.
                    if (filter.Sort != null)
                    {
                        switch (filter.Sort)
                        {
                            case ProductSort.InventoryAcs:
                                return res?.OrderBy(q => q.Amount).ToList();
                            case ProductSort.InventoryDes:
                                return res?.OrderByDescending(q => q.Amount).ToList();
                            case ProductSort.CodeAcs:
                                return res?.OrderBy(q => q.Code).ToList();
                            case ProductSort.CodeDes:
                                return res?.OrderByDescending(q => q.Code).ToList();
                            case ProductSort.NameAcs:
                                return res?.OrderBy(q => q.Name).ToList();
                            case ProductSort.NameDes:
                                return res?.OrderByDescending(q => q.Name).ToList();
                            case ProductSort.PriceAcs:
                                // The price sorts use Sell1 only. The other seven sell prices play
                                // no part in the ordering.
                                return res?.OrderBy(q => q.Sell1).ToList();
                            case ProductSort.PriceDes:
                                return res?.OrderByDescending(q => q.Sell1).ToList();
                        }
                    }
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (global::Microsoft.Data.SqlClient.SqlException ex)
            {
                // For Microsoft.Data.SqlClient errors, a message containing the cancel text skips
                // only the log entry. The exception is always rethrown.
                if (!ex.Message.Contains("Operation cancelled by user"))
                    Log.Error(ex, "");
                throw;
            }
            catch (SqlException ex)
            {
                // For System.Data.SqlClient errors, the error is logged and rethrown only when the
                // message lacks the cancel text. Otherwise it is swallowed, and the method returns
                // res as built so far.
                if (!ex.Message.Contains("Operation cancelled by user"))
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
            catch (Exception e)
            {
                // Any other exception, including the Guid.Empty check above, is logged and
                // rethrown only when the token is not cancelled. With a cancelled token, the
                // method returns res.
                if (!token.IsCancellationRequested)
                {
                    Log.Error(e, "");
                    throw;
                }
            }
            finally
            {
                // Only a context obtained without a transaction name is disposed here. With a
                // name, the context is left undisposed.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
            // Reached when no sort applies, or after an exception was swallowed in one of the
            // catch blocks.
            return res;
        }

        /// <summary>
        /// Builds the LIKE pattern for one token. For "abc": StartWith gives "abc%", ExactWord
        /// gives "abc", EndWith gives "%abc", and a null or any other location gives "%abc%".
        /// </summary>
        private string GetWord(string word, SearchLocation? searchLocation)
        {
            try
            {
                // A null location matches none of the three comparisons, so it falls through to
                // the contains pattern.
                if (searchLocation == SearchLocation.StartWith)
                    return word + "%";
                else if (searchLocation == SearchLocation.ExactWord)
                    return word;
                else if (searchLocation == SearchLocation.EndWith)
                    return "%" + word;
                else
                    return "%" + word + "%";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Maps one row into a ProductCompactBusiness. A column holding NULL leaves its property at
        /// the default. Non-null values are unboxed with direct casts, so the column types must
        /// match exactly: decimal for prices, bigint for the long Code, bit for bool. A mismatch
        /// throws InvalidCastException, which is logged and rethrown. Indexing a column absent from
        /// the result set throws as well.
        /// </summary>
        private ProductCompactBusiness LoadDataFromReader
            (DbDataReader dr, string contextGuid, bool isLoadDets = true)
        {
            var pro = new ProductCompactBusiness(contextGuid);
            try
            {
                if (dr["Guid"] != DBNull.Value)
                    pro.Guid = (Guid)dr["Guid"];
                if (dr["Modified"] != DBNull.Value)
                    pro.Modified = (DateTime)dr["Modified"];
                if (dr["IdProduct"] != DBNull.Value)
                    pro.IdProduct = dr["IdProduct"].ToString();
                if (dr["BuyLast"] != DBNull.Value)
                    pro.BuyLast = (decimal)dr["BuyLast"];
                // The unboxing cast to long requires the Code column to come back as bigint. An
                // int column would throw here.
                if (dr["Code"] != DBNull.Value)
                    pro.Code = (long)dr["Code"];
                if (dr["Description"] != DBNull.Value)
                    pro.Description = dr["Description"].ToString();
                if (dr["DiscountPercent"] != DBNull.Value)
                    pro.DiscountPercent = (decimal)dr["DiscountPercent"];
                if (dr["IsTax"] != DBNull.Value)
                    pro.IsTax = (bool)dr["IsTax"];
                if (dr["Tags"] != DBNull.Value)
                    pro.Tags = dr["Tags"].ToString();
                // Type is unboxed straight into EnProductType, while ServerStatus and Kind below
                // are unboxed as short first and then converted.
                if (dr["Type"] != DBNull.Value)
                    pro.Type = (EnProductType)dr["Type"];
                if (dr["Name"] != DBNull.Value)
                    pro.Name = dr["Name"].ToString();
                if (dr["Pic"] != DBNull.Value)
                    pro.Pic = dr["Pic"].ToString();
                if (dr["Sell1"] != DBNull.Value)
                    pro.Sell1 = (decimal)dr["Sell1"];
                if (dr["Sell2"] != DBNull.Value)
                    pro.Sell2 = (decimal)dr["Sell2"];
                if (dr["Sell3"] != DBNull.Value)
                    pro.Sell3 = (decimal)dr["Sell3"];
                if (dr["Sell4"] != DBNull.Value)
                    pro.Sell4 = (decimal)dr["Sell4"];
                if (dr["Sell5"] != DBNull.Value)
                    pro.Sell5 = (decimal)dr["Sell5"];
                if (dr["Sell6"] != DBNull.Value)
                    pro.Sell6 = (decimal)dr["Sell6"];
                if (dr["Sell7"] != DBNull.Value)
                    pro.Sell7 = (decimal)dr["Sell7"];
                if (dr["Sell8"] != DBNull.Value)
                    pro.Sell8 = (decimal)dr["Sell8"];
                if (dr["Sell1Qt"] != DBNull.Value)
                    pro.Sell1Qt = (decimal)dr["Sell1Qt"];
                if (dr["Sell2Qt"] != DBNull.Value)
                    pro.Sell2Qt = (decimal)dr["Sell2Qt"];
                if (dr["Sell3Qt"] != DBNull.Value)
                    pro.Sell3Qt = (decimal)dr["Sell3Qt"];
                if (dr["Sell4Qt"] != DBNull.Value)
                    pro.Sell4Qt = (decimal)dr["Sell4Qt"];
                if (dr["Sell5Qt"] != DBNull.Value)
                    pro.Sell5Qt = (decimal)dr["Sell5Qt"];
                if (dr["Sell6Qt"] != DBNull.Value)
                    pro.Sell6Qt = (decimal)dr["Sell6Qt"];
                if (dr["Sell7Qt"] != DBNull.Value)
                    pro.Sell7Qt = (decimal)dr["Sell7Qt"];
                if (dr["Sell8Qt"] != DBNull.Value)
                    pro.Sell8Qt = (decimal)dr["Sell8Qt"];
                if (dr["Special"] != DBNull.Value)
                    pro.Special = (bool)dr["Special"];
                if (dr["Status"] != DBNull.Value)
                    pro.Status = (bool)dr["Status"];
                // V2Qt, OrderPoint and Amount are parsed from their text form with ParseToDecimal
                // instead of unboxed, so these columns need not be decimal.
                if (dr["V2Qt"] != DBNull.Value)
                    pro.V2Qt = ParseToDecimal(dr["V2Qt"].ToString(), 0, 3);
                if (dr["GuidGroup"] != DBNull.Value)
                    pro.GuidGroup = (Guid)dr["GuidGroup"];
                if (dr["GuidVahed"] != DBNull.Value)
                    pro.GuidVahed = (Guid)dr["GuidVahed"];
                // V2Guid is the only guid mapped to a nullable property. It is set only when the
                // column is not NULL.
                if (dr["V2Guid"] != DBNull.Value)
                    pro.V2Guid = (Guid?)dr["V2Guid"];
                // The comma-separated ImageList text is split into ImageListData.
                if (dr["ImageList"] != DBNull.Value)
                    pro.ImageListData = SplitString(dr["ImageList"].ToString(), ",");
                if (dr["OrderPoint"] != DBNull.Value)
                    pro.OrderPoint = ParseToDecimal(dr["OrderPoint"].ToString(), 0, 3);
                // Both ServerStatus and Kind must come back as smallint, because the boxed value
                // is unboxed to short before the enum conversion.
                if (dr["ServerStatus"] != DBNull.Value)
                    pro.ServerStatus = (ServerStatusForClient)(short)dr["ServerStatus"];
                if (dr["Kind"] != DBNull.Value)
                    pro.Kind = (EnProductKind)(short)dr["Kind"];
                if (dr["MasterGuid"] != DBNull.Value)
                    pro.MasterGuid = (Guid)dr["MasterGuid"];

                // When isLoadDets is false, Amount, VahedName and GroupName are not read, so those
                // columns need not exist in the result set. The SELECT-from-table methods below
                // pass false.
                if (isLoadDets)
                {
                    if (dr["Amount"] != DBNull.Value)
                        pro.Amount = ParseToDecimal(dr["Amount"].ToString(), 0, 3);
                    if (dr["VahedName"] != DBNull.Value)
                        pro.VahedName = dr["VahedName"].ToString();
                    if (dr["GroupName"] != DBNull.Value)
                        pro.GroupName = dr["GroupName"].ToString();
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return pro;
        }

        /// <summary>
        /// Returns the products whose Sku equals the text form of their own Guid, using plain SQL
        /// instead of a stored procedure.
        /// </summary>
        public override async Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySkuAsync
            (CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            var res = new List<ProductCompactBusiness>();
            try
            {
                // CAST of the Guid column to nvarchar gives its hyphenated text form, and that
                // text is what Sku is compared against.
                string sql = "Select * from Acc_Product where Sku=CAST(Guid As nvarchar(100))";                
                using DbDataReader dr = await db.ExecuteReaderAsync(sql: sql, context: null,
                     transactionName: tranName, token: token, commandType: CommandType.Text);
                // Each row is mapped with isLoadDets false, so Amount, VahedName and GroupName
                // stay at their defaults.
                while (await dr.ReadAsync())
                    res.Add(LoadDataFromReader(dr, ContextGuid,false));
                dr.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
            return res;
        }

        /// <summary>
        /// Same as GetAllEmptySkuAsync, but matches on Slug instead of Sku.
        /// </summary>
        public override async Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySlugAsync
            (CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            var res = new List<ProductCompactBusiness>();
            try
            {
                // Selects rows whose Slug equals the hyphenated text form of their own Guid.
                string sql = "Select * from Acc_Product where Slug=CAST(Guid As nvarchar(100))";                
                using DbDataReader dr = await db.ExecuteReaderAsync(sql: sql, context: null,
                     transactionName: tranName, token: token, commandType: CommandType.Text);
                while (await dr.ReadAsync())
                    res.Add(LoadDataFromReader(dr, ContextGuid, false));
                dr.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
            return res;
        }

        /// <summary>
        /// Runs sp_Products_Discount with the reference id and the Meyar_Kardex flag, and maps
        /// every row into a ProductPriceReportBusiness.
        /// </summary>
        public override async Task<IEnumerable<ProductPriceReportBusiness>> GetAllProductPriceModelAsync
            (int refId, bool isKardexMeyar, CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            var res = new List<ProductPriceReportBusiness>();
            try
            {
                var ps = new List<SqlParameter>()
                {
                    new SqlParameter("@RefrenceId", refId),
                    new SqlParameter("@Meyar_Kardex", isKardexMeyar)
                };
                using DbDataReader dr = await db.ExecuteReaderAsync(sql: "sp_Products_Discount", args: ps,
                    transactionName: tranName, token: token, commandType: CommandType.StoredProcedure);
                // The single-argument overload is chosen here, which reads the price-report column
                // set instead of the product columns.
                while (await dr.ReadAsync())
                    res.Add(LoadDataFromReader(dr));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
            return res;
        }

        /// <summary>
        /// Maps one price-report row. The same rule applies as in the other overload: NULL leaves
        /// the default, and direct casts need exact column types. No context guid is passed to this
        /// object.
        /// </summary>
        private ProductPriceReportBusiness LoadDataFromReader(DbDataReader dr)
        {
            var pro = new ProductPriceReportBusiness();
            try
            {
                if (dr["Guid"] != DBNull.Value)
                    pro.Guid = (Guid)dr["Guid"];
                // The Code column is stored as text in IdProduct here, while the other overload
                // puts Code into the long Code property.
                if (dr["Code"] != DBNull.Value)
                    pro.IdProduct = dr["Code"].ToString();
                if (dr["Name"] != DBNull.Value)
                    pro.Name = dr["Name"].ToString();
                if (dr["GuidVahed"] != DBNull.Value)
                    pro.GuidVahed = (Guid)dr["GuidVahed"];
                if (dr["Description"] != DBNull.Value)
                    pro.Description = dr["Description"].ToString();
                if (dr["VahedName"] != DBNull.Value)
                    pro.VahedName = dr["VahedName"].ToString();
                if (dr["GuidGroup"] != DBNull.Value)
                    pro.GuidGroup = (Guid)dr["GuidGroup"];
                if (dr["KardexPrice"] != DBNull.Value)
                    pro.KardexPrice = (decimal)dr["KardexPrice"];
                if (dr["Sell1"] != DBNull.Value)
                    pro.Sell1 = (decimal)dr["Sell1"];
                if (dr["Sell2"] != DBNull.Value)
                    pro.Sell2 = (decimal)dr["Sell2"];
                if (dr["Sell3"] != DBNull.Value)
                    pro.Sell3 = (decimal)dr["Sell3"];
                if (dr["Sell4"] != DBNull.Value)
                    pro.Sell4 = (decimal)dr["Sell4"];
                if (dr["Sell5"] != DBNull.Value)
                    pro.Sell5 = (decimal)dr["Sell5"];
                if (dr["Sell6"] != DBNull.Value)
                    pro.Sell6 = (decimal)dr["Sell6"];
                if (dr["Sell7"] != DBNull.Value)
                    pro.Sell7 = (decimal)dr["Sell7"];
                if (dr["Sell8"] != DBNull.Value)
                    pro.Sell8 = (decimal)dr["Sell8"];
                if (dr["BPercent1"] != DBNull.Value)
                    pro.BPercent1 = (decimal)dr["BPercent1"];
                if (dr["BPercent2"] != DBNull.Value)
                    pro.BPercent2 = (decimal)dr["BPercent2"];
                if (dr["BPercent3"] != DBNull.Value)
                    pro.BPercent3 = (decimal)dr["BPercent3"];
                if (dr["BPercent4"] != DBNull.Value)
                    pro.BPercent4 = (decimal)dr["BPercent4"];
                if (dr["DiscountPercent"] != DBNull.Value)
                    pro.DiscountPercent = (decimal)dr["DiscountPercent"];
                // Discount_Price and the Kasr columns below go through ParseToDecimal with
                // different last arguments than the percent columns. The values are passed as
                // written.
                if (dr["Discount_Price"] != DBNull.Value)
                    pro.DiscountPrice = ParseToDecimal(dr["Discount_Price"].ToString(), 0, 0);
                // Each Kardex percent is parsed from its text form, so the column type is not tied
                // to decimal.
                if (dr["Sell1Percent_Kardex"] != DBNull.Value)
                    pro.Sell1PercentKardex = ParseToDecimal(dr["Sell1Percent_Kardex"].ToString(), 0, 3);
                if (dr["Sell2Percent_Kardex"] != DBNull.Value)
                    pro.Sell2PercentKardex = ParseToDecimal(dr["Sell2Percent_Kardex"].ToString(), 0, 3);
                if (dr["Sell3Percent_Kardex"] != DBNull.Value)
                    pro.Sell3PercentKardex = ParseToDecimal(dr["Sell3Percent_Kardex"].ToString(), 0, 3);
                if (dr["Sell4Percent_Kardex"] != DBNull.Value)
                    pro.Sell4PercentKardex = ParseToDecimal(dr["Sell4Percent_Kardex"].ToString(), 0, 3);
                if (dr["Sell5Percent_Kardex"] != DBNull.Value)
                    pro.Sell5PercentKardex = ParseToDecimal(dr["Sell5Percent_Kardex"].ToString(), 0, 3);
                if (dr["Sell6Percent_Kardex"] != DBNull.Value)
                    pro.Sell6PercentKardex = ParseToDecimal(dr["Sell6Percent_Kardex"].ToString(), 0, 3);
                if (dr["Sell7Percent_Kardex"] != DBNull.Value)
                    pro.Sell7PercentKardex = ParseToDecimal(dr["Sell7Percent_Kardex"].ToString(), 0, 3);
                if (dr["Sell8Percent_Kardex"] != DBNull.Value)
                    pro.Sell8PercentKardex = ParseToDecimal(dr["Sell8Percent_Kardex"].ToString(), 0, 3);
                if (dr["Sell1Percent"] != DBNull.Value)
                    pro.Sell1Percent = ParseToDecimal(dr["Sell1Percent"].ToString(), 0, 3);
                if (dr["Sell2Percent"] != DBNull.Value)
                    pro.Sell2Percent = ParseToDecimal(dr["Sell2Percent"].ToString(), 0, 3);
                if (dr["Sell3Percent"] != DBNull.Value)
                    pro.Sell3Percent = ParseToDecimal(dr["Sell3Percent"].ToString(), 0, 3);
                if (dr["Sell4Percent"] != DBNull.Value)
                    pro.Sell4Percent = ParseToDecimal(dr["Sell4Percent"].ToString(), 0, 3);
                if (dr["Sell5Percent"] != DBNull.Value)
                    pro.Sell5Percent = ParseToDecimal(dr["Sell5Percent"].ToString(), 0, 3);
                if (dr["Sell6Percent"] != DBNull.Value)
                    pro.Sell6Percent = ParseToDecimal(dr["Sell6Percent"].ToString(), 0, 3);
                if (dr["Sell7Percent"] != DBNull.Value)
                    pro.Sell7Percent = ParseToDecimal(dr["Sell7Percent"].ToString(), 0, 3);
                if (dr["Sell8Percent"] != DBNull.Value)
                    pro.Sell8Percent = ParseToDecimal(dr["Sell8Percent"].ToString(), 0, 3);
                // The SoodSellN columns feed the SellNSood properties. Column and property names
                // use the parts in opposite order.
                if (dr["SoodSell1"] != DBNull.Value)
                    pro.Sell1Sood = (decimal)dr["SoodSell1"];
                if (dr["SoodSell2"] != DBNull.Value)
                    pro.Sell2Sood = (decimal)dr["SoodSell2"];
                if (dr["SoodSell3"] != DBNull.Value)
                    pro.Sell3Sood = (decimal)dr["SoodSell3"];
                if (dr["SoodSell4"] != DBNull.Value)
                    pro.Sell4Sood = (decimal)dr["SoodSell4"];
                if (dr["SoodSell5"] != DBNull.Value)
                    pro.Sell5Sood = (decimal)dr["SoodSell5"];
                if (dr["SoodSell6"] != DBNull.Value)
                    pro.Sell6Sood = (decimal)dr["SoodSell6"];
                if (dr["SoodSell7"] != DBNull.Value)
                    pro.Sell7Sood = (decimal)dr["SoodSell7"];
                if (dr["SoodSell8"] != DBNull.Value)
                    pro.Sell8Sood = (decimal)dr["SoodSell8"];
                // These columns are read as Sell1QT to Sell8QT, spelled differently from the
                // Sell1Qt names in the other overload, but still unboxed as decimal.
                if (dr["Sell1QT"] != DBNull.Value)
                    pro.Sell1Qt = (decimal)dr["Sell1QT"];
                if (dr["Sell2QT"] != DBNull.Value)
                    pro.Sell2Qt = (decimal)dr["Sell2QT"];
                if (dr["Sell3QT"] != DBNull.Value)
                    pro.Sell3Qt = (decimal)dr["Sell3QT"];
                if (dr["Sell4QT"] != DBNull.Value)
                    pro.Sell4Qt = (decimal)dr["Sell4QT"];
                if (dr["Sell5QT"] != DBNull.Value)
                    pro.Sell5Qt = (decimal)dr["Sell5QT"];
                if (dr["Sell6QT"] != DBNull.Value)
                    pro.Sell6Qt = (decimal)dr["Sell6QT"];
                if (dr["Sell7QT"] != DBNull.Value)
                    pro.Sell7Qt = (decimal)dr["Sell7QT"];
                if (dr["Sell8QT"] != DBNull.Value)
                    pro.Sell8Qt = (decimal)dr["Sell8QT"];
                // The saved percents are parsed from text, like the other percent columns.
                if (dr["Sell1Percent_Saved"] != DBNull.Value)
                    pro.Sell1PercentSaved = ParseToDecimal(dr["Sell1Percent_Saved"].ToString(), 0, 3);
                if (dr["Sell2Percent_Saved"] != DBNull.Value)
                    pro.Sell2PercentSaved = ParseToDecimal(dr["Sell2Percent_Saved"].ToString(), 0, 3);
                if (dr["Sell3Percent_Saved"] != DBNull.Value)
                    pro.Sell3PercentSaved = ParseToDecimal(dr["Sell3Percent_Saved"].ToString(), 0, 3);
                if (dr["Sell4Percent_Saved"] != DBNull.Value)
                    pro.Sell4PercentSaved = ParseToDecimal(dr["Sell4Percent_Saved"].ToString(), 0, 3);
                if (dr["Sell5Percent_Saved"] != DBNull.Value)
                    pro.Sell5PercentSaved = ParseToDecimal(dr["Sell5Percent_Saved"].ToString(), 0, 3);
                if (dr["Sell6Percent_Saved"] != DBNull.Value)
                    pro.Sell6PercentSaved = ParseToDecimal(dr["Sell6Percent_Saved"].ToString(), 0, 3);
                if (dr["Sell7Percent_Saved"] != DBNull.Value)
                    pro.Sell7PercentSaved = ParseToDecimal(dr["Sell7Percent_Saved"].ToString(), 0, 3);
                if (dr["Sell8Percent_Saved"] != DBNull.Value)
                    pro.Sell8PercentSaved = ParseToDecimal(dr["Sell8Percent_Saved"].ToString(), 0, 3);
                // The Kasr values are parsed from text with the same arguments as Discount_Price.
                if (dr["Sell1Kasr"] != DBNull.Value)
                    pro.Sell1Kasr = ParseToDecimal(dr["Sell1Kasr"].ToString(), 0, 0);
                if (dr["Sell2Kasr"] != DBNull.Value)
                    pro.Sell2Kasr = ParseToDecimal(dr["Sell2Kasr"].ToString(), 0, 0);
                if (dr["Sell3Kasr"] != DBNull.Value)
                    pro.Sell3Kasr = ParseToDecimal(dr["Sell3Kasr"].ToString(), 0, 0);
                if (dr["Sell4Kasr"] != DBNull.Value)
                    pro.Sell4Kasr = ParseToDecimal(dr["Sell4Kasr"].ToString(), 0, 0);
                if (dr["Sell5Kasr"] != DBNull.Value)
                    pro.Sell5Kasr = ParseToDecimal(dr["Sell5Kasr"].ToString(), 0, 0);
                if (dr["Sell6Kasr"] != DBNull.Value)
                    pro.Sell6Kasr = ParseToDecimal(dr["Sell6Kasr"].ToString(), 0, 0);
                if (dr["Sell7Kasr"] != DBNull.Value)
                    pro.Sell7Kasr = ParseToDecimal(dr["Sell7Kasr"].ToString(), 0, 0);
                if (dr["Sell8Kasr"] != DBNull.Value)
                    pro.Sell8Kasr = ParseToDecimal(dr["Sell8Kasr"].ToString(), 0, 0);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return pro;
        }

        /// <summary>
        /// Calls sp_acc_Product_UpdateGroups once per product guid, always with the same group
        /// guid. An empty list makes no calls and returns a result with nothing added. Exceptions
        /// are caught and recorded, never thrown, so callers must check HasError.
        /// </summary>
        public override async
            Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> UpdateGroupOfProductsAsync
            (List<Guid> lstprd, Guid groupGuid, short tryCount, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor("UpdateGroupOfProductsAsync");
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                foreach (var prdGuid in lstprd)
                {
                    var ps = new List<SqlParameter>() {
                    new SqlParameter("@PrdGuid", prdGuid) ,
                    new SqlParameter("@groupGuid", groupGuid)
                };

                    // Each procedure result is added to ret with ReturnedState.NewID, so ret
                    // gathers the outcome of every call made so far.
                    ret.AddReturnedValue(
                        await db.ExecuteNoneQueryAsync("sp_acc_Product_UpdateGroups", ps, tranName, token),
                        ReturnedState.NewID);

                    // The loop stops at the first error, and products after the failing one are
                    // not attempted. Updates already made are not undone here.
                    if (ret.HasError)
                        return ret;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // The exception is stored in ret instead of rethrown, and ret is still returned
                // after the finally block runs.
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }

            return ret;
        }

        /// <summary>
        /// Returns products where either Slug or Sku equals the text form of their Guid, so a row
        /// matching both appears only once.
        /// </summary>
        public override async
            Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySkuOrSlugAsync(CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            var res = new List<ProductCompactBusiness>();
            try
            {
                string sql = "Select * from Acc_Product where Slug=CAST(Guid As nvarchar(100)) Or Sku=CAST(Guid As nvarchar(100))";

                using DbDataReader dr = await db.ExecuteReaderAsync(sql: sql, context: null,
                     transactionName: tranName, token: token, commandType: CommandType.Text);
                // The rows are mapped with isLoadDets false, as in the two single-column variants.
                while (await dr.ReadAsync())
                    res.Add(LoadDataFromReader(dr, ContextGuid, false));
                dr.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
            return res;
        }

        /// <summary>
        /// Looks up a single product by code, optionally within a depot. Returns null when the
        /// procedure yields no row.
        /// </summary>
        public override async Task<ProductCompactBusiness> GetAsync
            (Guid? depotGuid, string code, bool status, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor("GetAsync");
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            ProductCompactBusiness res = null;
            try
            {
                // The code is normalised with FixString and then trimmed at both ends. A null code
                // is sent as an empty string.
                var ps = new List<SqlParameter>()
                {
                    new(parameterName: "@code", value: code?.FixString()?.TrimStart()?.TrimEnd()??"")
                };
                // The depot is sent only when given, so a null depotGuid leaves @depotGuid out of
                // the call.
                if (depotGuid != null)
                    ps.Add(new SqlParameter("@depotGuid", depotGuid));                

                using DbDataReader dr = await db.ExecuteReaderAsync(sql: "sp_Acc_Product_GetByCode", args: ps,
                    transactionName: tranName, token: token, commandType: CommandType.StoredProcedure);

                // Only the first row is read. Any further rows with the same code are ignored, and
                // full details are loaded with the default isLoadDets of true.
                if (await dr.ReadAsync())
                    res = LoadDataFromReader(dr, ContextGuid);

                dr.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }

            return res;
        }

        /// <summary>
        /// Sends eight sell-price increase percents, the KasreRial_Increase value and the product
        /// group guid to SP_PRODUCTS_Increase_SELLPRICE. Returns the procedure's scalar result as
        /// an int, and logs and rethrows any failure.
        /// </summary>
        public override async
            Task<int> IncreasPricesAsync
            (ProductSetSellPricesIncrease sellPrices, Guid prdGroupGuid, short tryCount,
            CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var ps = new List<SqlParameter>() {
                    new SqlParameter("@sell1",sellPrices.Sell1Percent_Increase),
                    new SqlParameter("@sell2",sellPrices.Sell2Percent_Increase),
                    new SqlParameter("@sell3",sellPrices.Sell3Percent_Increase),
                    new SqlParameter("@sell4",sellPrices.Sell4Percent_Increase),
                    new SqlParameter("@sell5",sellPrices.Sell5Percent_Increase),
                    new SqlParameter("@sell6",sellPrices.Sell6Percent_Increase),
                    new SqlParameter("@sell7",sellPrices.Sell7Percent_Increase),
                    new SqlParameter("@sell8",sellPrices.Sell8Percent_Increase),
                    new SqlParameter("@KasreRial",sellPrices.KasreRial_Increase),
                    new SqlParameter("@GuidGroup",prdGroupGuid)
                };

                // Returning from inside the try still runs the finally block, so a context
                // obtained without a transaction name is disposed after the scalar has been read.
                return await db.ExecuteScalarAsync<int>(sql: "SP_PRODUCTS_Increase_SELLPRICE", args: ps,
                    transactionName: tranName, token: token);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }

        /// <summary>
        /// Same shape as IncreasPricesAsync, but sends absolute sell percents and KasreRial with a
        /// reference id to sp_Products_SetSellPrice instead of a group guid.
        /// </summary>
        public override async
            Task<int> SetPricesAsync(
            ProductSetSellPrices sellPrices, int refrenceId, short tryCount,
            CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var ps = new List<SqlParameter>() {
                    new SqlParameter("@sell1",sellPrices.Sell1Percent),
                    new SqlParameter("@sell2",sellPrices.Sell2Percent),
                    new SqlParameter("@sell3",sellPrices.Sell3Percent),
                    new SqlParameter("@sell4",sellPrices.Sell4Percent),
                    new SqlParameter("@sell5",sellPrices.Sell5Percent),
                    new SqlParameter("@sell6",sellPrices.Sell6Percent),
                    new SqlParameter("@sell7",sellPrices.Sell7Percent),
                    new SqlParameter("@sell8",sellPrices.Sell8Percent),
                    new SqlParameter("@KasreRial",sellPrices.KasreRial),
                    new SqlParameter("@RefrenceId",refrenceId)
                };

                // The int returned is whatever scalar the procedure yields. The finally block
                // below still runs after this return.
                return await db.ExecuteScalarAsync<int>(sql: "sp_Products_SetSellPrice", args: ps,
                    transactionName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }
    }
}
