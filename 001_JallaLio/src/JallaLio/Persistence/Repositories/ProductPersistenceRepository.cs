/*
 * Runs product maintenance and report stored procedures on a database context fetched per call
 * from the base class's context holder, keyed by a transaction name. Write methods gather success
 * or failure into a ReturnedSaveFuncInfo instead of throwing. Read methods stream a data reader
 * through private row mappers and rethrow failures after logging them. When the transaction name
 * is null or empty, most methods treat the context as their own and dispose it on exit. With a
 * name, the context is left open for the caller's transaction.
 */
using EntityCache;
using EntityCache.Business.Global;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.Entities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Product repository whose methods each open a context, call one stored procedure and turn the
    /// result or error into a return value for the business layer.
    /// </summary>
    internal class ProductPersistenceRepository : ProductPersistenceRepositoryBase
    {
        /// <summary>
        /// The holder is handed to the base class, which exposes it as dbContext, the source of
        /// every context this class opens.
        /// </summary>
        public ProductPersistenceRepository(ContextHolder dbContect) : base(dbContect)
        {

        }

        /// <summary>
        /// Sets or clears the tax of many products in one procedure call. The product list is saved
        /// first under a reference id, and the procedure is then told which products to touch
        /// through that id alone.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> ChangeTaxPercentAsync(IEnumerable<Guid> productGuidList, Guid? taxGuid, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // An empty guid is treated the same as no tax, so later checks only need to look
                // for null.
                if ((taxGuid ?? Guid.Empty) == Guid.Empty)
                {
                    taxGuid = null;
                }
                // Saves the guid list through the query business layer on the same transaction
                // name and returns an integer reference id, which becomes the procedure's only
                // link to the products.
                ReturnedSaveFuncInfoWithValue<int> refId = await StimulQueryBusiness.SaveAsync(ContextGuid, productGuidList, token, tranName).ConfigureAwait(false);
                res.AddReturnedValue(refId);
                // If saving the list failed there is no usable reference id, so the procedure is
                // skipped and res carries the error back to the caller.
                if (res.HasError)
                {
                    return res;
                }
                // Writes any pending changes on this context before the procedure runs on it.
                await db.SaveChangesAsync(token).ConfigureAwait(false);
                List<SqlParameter> lp = new List<SqlParameter>()
                {
                    new SqlParameter( "@RefrenceId", refId.value)
                };

                // @TaxGuid is added only for a real tax; for a null or empty taxGuid the procedure
                // gets @RefrenceId alone.
                if ((taxGuid ?? Guid.Empty) != Guid.Empty)
                {
                    lp.Add(new SqlParameter("@TaxGuid", taxGuid));
                }
                res.AddReturnedValue(await db.ExecuteNoneQueryAsync("sp_Acc_Product_UpdateTaxPercent",
                lp, tranName, token).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported as an error entry in res rather than thrown, matching
                // the other save methods.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                // Any other failure is logged and then added to res, so the caller reads it from
                // HasError instead of catching it.
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                // A context opened without a transaction name belongs to this call and is disposed
                // here; a named one stays open for the rest of the transaction.
                if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }

        /// <summary>
        /// Runs the procedure that regenerates the codes of all products; it takes no parameters,
        /// and any error lands in the returned result.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> ReNewAllCodesAsync(CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                res.AddReturnedValue(await db.ExecuteNoneQueryAsync("sp_Acc_Product_ReNewAllCodes",
                     null, tranName, token).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }

        /// <summary>
        /// Same pattern as the all-codes method, but calls the procedure for products whose code is
        /// empty.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> ReNewEmptyCodesAsync(CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                res.AddReturnedValue(await db.ExecuteNoneQueryAsync("sp_Acc_Product_ReNewEmptyCodes",
                     null, tranName, token).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }

        /// <summary>
        /// Points the product price relations of one price level at a regular price through a
        /// stored procedure.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> UpdateRegularPriceAsync(Guid priceLevelGuid, Guid regularPriceGuid, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // If either guid is empty, an empty result with no error is returned and the
                // procedure is not called.
                if (priceLevelGuid == Guid.Empty || regularPriceGuid == Guid.Empty)
                {
                    return res;
                }
                List<SqlParameter> lp = new List<SqlParameter>
                {
                    new SqlParameter("@PriceLevelGuid", priceLevelGuid),
                    new SqlParameter("@RegularPriceGuid", regularPriceGuid),
                };

                res.AddReturnedValue(await db.ExecuteNoneQueryAsync("sp_Acc_ProductPriceRelation_UpdateRegularPrice",
                     lp, tranName, token).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Reads the discount view of products into a list, one model per row through LoadData.
        /// </summary>
        public override async Task<IEnumerable<ProductDiscountModel>> GetAllDiscountModelAsync(CancellationToken token, string tranName)
        {
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<ProductDiscountModel> lst = new List<ProductDiscountModel>();
                using (var dr = await db.ExecuteReaderAsync("sp_Acc_Product_GetDiscountModel", null, tranName, token).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        lst.Add(LoadData(dr));
                        // Checked after each row: if the repository is disposed or cancellation is
                        // requested, null is returned rather than a partial list, so callers must
                        // handle null.
                        if (IsDisposed || token.IsCancellationRequested)
                            return null;
                    }
                    dr.Close();
                    return lst;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Errors with these two messages are turned into OperationCanceledException, so
                // the caller sees a cancellation and the error is not logged.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Runs the master amount procedure, passing the rounding digit count read from the cached
        /// multi-language settings of this context.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> UpdateMasterProductAmountAsync(Guid? guid, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {

                List<SqlParameter> lp = new List<SqlParameter>
                {
                    new SqlParameter("@DigitForRound",  ClsCache.GetCache(ContextGuid).MultiLanguageConfig.DigitForRound),
                };
                res.AddReturnedValue(await db.ExecuteNoneQueryAsync("sp_Acc_Product_FixMasterAmount",
                     lp, tranName, token).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Builds a grid of amounts for one product: each row is a row attribute value, each column
        /// a column attribute value.
        /// </summary>
        public override async Task<List<ProductAttributeAmountModel>> GetAllAttributeAmountAsync(Guid productGuid, Guid rowAttributeGuid, Guid columnAttributeGuid, CancellationToken token, string tranName)
        {
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // Any empty guid makes the method return null without calling the procedure.
                if (productGuid == Guid.Empty || rowAttributeGuid == Guid.Empty || columnAttributeGuid == Guid.Empty)
                {
                    return null;
                }
                List<ProductAttributeAmountModel> lst = new List<ProductAttributeAmountModel>();
                List<SqlParameter> lp = new List<SqlParameter>
                {
                    new SqlParameter("@MasterGuid",productGuid),
                    new SqlParameter("@RowAttr",rowAttributeGuid),
                    new SqlParameter("@ColAttr",columnAttributeGuid),
                };
                using (var dr = await db.ExecuteReaderAsync("sp_Acc_Product_SelectAttributeAmounts", lp, tranName, token).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        lst.Add(LoadDataProductAttributeAmountModel(dr));
                        if (IsDisposed || token.IsCancellationRequested)
                            return null;
                    }
                    // Rows are sorted by their row attribute text before being returned; rows
                    // whose first column was null keep a null value there.
                    return lst?.OrderBy(q => q.RowAttributeValue)?.ToList();
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Lists the ParentGuid values returned by the parent and child category mismatch
        /// procedure.
        /// </summary>
        public override async Task<List<Guid>> GetAllParentChildCategoryMismatchAsync(CancellationToken token, string tranName)
        {
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<Guid> lst = new List<Guid>();
                // This reader is disposed when the try block exits, so it is released even when a
                // named transaction keeps the context open.
                using var dr = await db.ExecuteReaderAsync("sp_Acc_Product_GetAllParentChildCategoryMismatch", null, tranName, token).ConfigureAwait(false);
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    // Unlike the other readers, cancellation here throws instead of returning
                    // null, so the caller never receives a partial list.
                    token.ThrowIfCancellationRequested();
                    // Rows with a null ParentGuid are skipped, and repeated guids are kept as they
                    // come.
                    if (dr["ParentGuid"] != DBNull.Value)
                        lst.Add((Guid)dr["ParentGuid"]);
                }
                return lst;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Lists products whose settings conflict with their group, one model per row through
        /// LoadDataProductGroupConflict.
        /// </summary>
        public override async Task<List<ProductGroupConflictModel>> GetAllProductGroupConflictAsync(CancellationToken token, string tranName)
        {
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<ProductGroupConflictModel> lst = new List<ProductGroupConflictModel>();

                using (var dr = await db.ExecuteReaderAsync("sp_Acc_Product_Group_Conflict", null, tranName, token).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        lst.Add(LoadDataProductGroupConflict(dr));
                        if (IsDisposed || token.IsCancellationRequested)
                            return null;
                    }
                    return lst;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
        }
        #region PrivateMethod

        /// <summary>
        /// Maps one discount row to a model; a column holding DBNull leaves that property at its
        /// default.
        /// </summary>
        private ProductDiscountModel LoadData(DbDataReader dr)
        {
            try
            {
                ProductDiscountModel fm = new ProductDiscountModel();
                if (dr["Guid"] != DBNull.Value) fm.Guid = (Guid)dr["Guid"];
                if (dr["IdProduct"] != DBNull.Value) fm.IdProduct = dr["IdProduct"].ToString();
                if (dr["name"] != DBNull.Value) fm.Name = dr["name"].ToString();
                if (dr["KardexPrice"] != DBNull.Value) fm.KardexPrice = (decimal)dr["KardexPrice"];
                if (dr["Price"] != DBNull.Value) fm.Sell1 = (decimal)dr["Price"];
                // DiscountPercent goes through text and ParseToDecimal, while the other money
                // columns use a direct decimal cast, which fails unless the column type is
                // decimal.
                if (dr["DiscountPercent"] != DBNull.Value) fm.DiscountPercent = PacketParser.Utilities.ParseToDecimal(dr["DiscountPercent"].ToString()); ;
                if (dr["Profit"] != DBNull.Value) fm.Prefit = (decimal)dr["Profit"];
                if (dr["UnitName"] != DBNull.Value) fm.VahedName = dr["UnitName"].ToString();
                return fm;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The same message check as the readers, so a reader closed by cancellation
                // surfaces as cancellation even when it happens inside mapping.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Maps one pivoted row: column 0 holds the row attribute value, and every later column is
        /// named after a column attribute value and holds its amount. For columns (Size, Red, Blue)
        /// and row ("S", 3, null), the result is RowAttributeValue "S" with Red = 3 and Blue = 0.
        /// </summary>
        private ProductAttributeAmountModel LoadDataProductAttributeAmountModel(DbDataReader dr)
        {
            try
            {
                List<string> lstNameColumns = new List<string>();
                // Starts at 1 to skip column 0, the row label, so only the amount columns get
                // collected by name.
                for (int i = 1; i < dr.FieldCount; i++)
                {
                    lstNameColumns.Add(dr.GetName(i));
                }

                ProductAttributeAmountModel fm = new ProductAttributeAmountModel();
                fm.ColumnValues = new List<ProductAttributeAmountDetailModel>();
                // GetString requires column 0 to be a string type; a null value leaves
                // RowAttributeValue unset.
                if (dr[0] != DBNull.Value) fm.RowAttributeValue = dr.GetString(0);
                foreach (var item in lstNameColumns)
                {
                    // The ordinal is looked up again by name, so two columns with the same name
                    // would both resolve to the first one.
                    int ordinal = dr.GetOrdinal(item);
                    decimal val = 0;
                    // A null amount becomes 0, so every column attribute appears in ColumnValues
                    // even where no amount exists.
                    if (!dr.IsDBNull(ordinal)) val = dr.GetDecimal(ordinal);
                    ProductAttributeAmountDetailModel temp = new ProductAttributeAmountDetailModel
                    {
                        ColumnAttributeValue = item,
                        Amount = val,
                    };
                    fm.ColumnValues.Add(temp);
                }

                return fm;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Maps one product and group conflict row; null columns leave their properties at their
        /// defaults.
        /// </summary>
        private ProductGroupConflictModel LoadDataProductGroupConflict(DbDataReader dr)
        {
            try
            {
                ProductGroupConflictModel model = new ProductGroupConflictModel();
                if (dr["ProductGuid"] != DBNull.Value) model.ProductGuid = (Guid)dr["ProductGuid"];
                // The direct long cast needs a bigint column; any other integer type makes the
                // cast throw.
                if (dr["ProductCode"] != DBNull.Value) model.ProductCode = (long)dr["ProductCode"];
                if (dr["ProductName"] != DBNull.Value) model.ProductName = (string)dr["ProductName"].ToString();
                // Unboxing to EnProductType works only if the boxed column value has the enum's
                // underlying type; otherwise the cast throws and is logged below.
                if (dr["ProductType"] != DBNull.Value) model.ProductType = (EnProductType)dr["ProductType"];
                if (dr["ProductGroupType"] != DBNull.Value) model.ProductGroupType = (EnProductType)dr["ProductGroupType"];
                if (dr["GroupGuid"] != DBNull.Value) model.ProductGroupGuid = (Guid)dr["GroupGuid"];
                if (dr["GroupName"] != DBNull.Value) model.ProductGroupName = (string)dr["GroupName"].ToString();
                return model;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        #endregion
    }
}
