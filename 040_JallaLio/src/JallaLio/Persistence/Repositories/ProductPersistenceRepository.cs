/*
 * Runs bulk product updates and reads a product discount listing from a SQL database. The four
 * save methods each get a context from the holder by transaction name and run one stored procedure
 * or text command. Each records its outcome, or any exception it catches, in a
 * ReturnedSaveFuncInfo instead of throwing. ChangeTaxPercentAsync first saves the product guid
 * list through StimulQueryBusiness and passes the value it returns to the procedure.
 * GetAllDiscountModelAsync turns each row into a model through LoadData, and it logs and rethrows
 * errors rather than returning them.
 */
using JallaLio.Model;
using EntityCache.Business.Global;
using EntityCache.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.DataLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading.Tasks;
using global::Serilog;

namespace JallaLio.Persistence.Repositories
{
    internal class ProductPersistenceRepository : ProductPersistenceRepositoryBase
    {
        public ProductPersistenceRepository(ContextHolder dbContect) : base(dbContect)
        {
        }

        public async override Task<ReturnedSaveFuncInfo> ChangeTaxPercentAsync(IEnumerable<Guid> productGuidList, decimal taxPercent, decimal avarezPercent, System.Threading.CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // The context is fetched outside the try, so a failure to get it reaches the caller as
            // an exception rather than being recorded in res.
            BaseModelContext c = await dbContext.GetContextAsync(tranName);
            try
            {
                // The guid list is saved under this repository's ContextGuid, and only the
                // returned value reaches the procedure as @RefrenceId. If that save reports an
                // error, the method returns early and the tax update never runs.
                var refrenceIdRes = await StimulQueryBusiness.SaveAsync(this.ContextGuid, productGuidList);
                res.AddReturnedValue(refrenceIdRes);
                if (res.HasError)
                    return res;
                List<SqlParameter> qSp = new List<SqlParameter>
                {
                    new SqlParameter("@TaxPercent", taxPercent),
                    new SqlParameter("@AvarezPercent", avarezPercent),
                    new SqlParameter("@RefrenceId", refrenceIdRes.value)
                };
                // No command type is passed here, while UpdateRegularPriceAsync passes
                // CommandType.Text explicitly for its raw query.
                res.AddReturnedValue(await c.ExecuteNoneQueryAsync("sp_Acc_Product_UpdateTaxPercent", qSp, tranName, token));
            }
            catch (Exception ex)
            {
                // The exception is logged and then folded into res, so callers must check HasError
                // instead of catching.
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }
        public async override Task<ReturnedSaveFuncInfo> ReNewAllCodesAsync(System.Threading.CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            BaseModelContext c = await dbContext.GetContextAsync(tranName);
            try
            {
                // The procedure is called with a null parameter list, so it takes no arguments
                // from this side.
                res.AddReturnedValue(await c.ExecuteNoneQueryAsync("sp_Acc_Product_ReNewAllCodes", null, tranName, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }
        public override async Task<ReturnedSaveFuncInfo> ReNewEmptyCodesAsync(System.Threading.CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            BaseModelContext c = await dbContext.GetContextAsync(tranName);
            try
            {
                // This follows the same pattern as ReNewAllCodesAsync, with only the procedure
                // name changed.
                res.AddReturnedValue(await c.ExecuteNoneQueryAsync("sp_Acc_Product_ReNewEmptyCodes", null, tranName, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }
        public async override Task<ReturnedSaveFuncInfo> UpdateRegularPriceAsync(PacketParser.Entities.EnPriceType priceType, System.Threading.CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            BaseModelContext c = await dbContext.GetContextAsync(tranName);
            try
            {
                string updateQStr = "";
                // Each price type selects the matching Sell column. For example, Fee3 copies Sell3
                // into RegularPrice and sets ServerStatus to 0 on every row of Acc_Product, since
                // no WHERE clause is used. Any other value leaves the query empty.
                switch (priceType)
                {
                    case PacketParser.Entities.EnPriceType.Fee1:
                        updateQStr = "Update Acc_Product Set RegularPrice = Sell1, ServerStatus = 0";
                        break;
                    case PacketParser.Entities.EnPriceType.Fee2:
                        updateQStr = "Update Acc_Product Set RegularPrice = Sell2, ServerStatus = 0";
                        break;
                    case PacketParser.Entities.EnPriceType.Fee3:
                        updateQStr = "Update Acc_Product Set RegularPrice = Sell3, ServerStatus = 0";
                        break;
                    case PacketParser.Entities.EnPriceType.Fee4:
                        updateQStr = "Update Acc_Product Set RegularPrice = Sell4, ServerStatus = 0";
                        break;
                    case PacketParser.Entities.EnPriceType.Fee5:
                        updateQStr = "Update Acc_Product Set RegularPrice = Sell5, ServerStatus = 0";
                        break;
                    case PacketParser.Entities.EnPriceType.Fee6:
                        updateQStr = "Update Acc_Product Set RegularPrice = Sell6, ServerStatus = 0";
                        break;
                    case PacketParser.Entities.EnPriceType.Fee7:
                        updateQStr = "Update Acc_Product Set RegularPrice = Sell7, ServerStatus = 0";
                        break;
                    case PacketParser.Entities.EnPriceType.Fee8:
                        updateQStr = "Update Acc_Product Set RegularPrice = Sell8, ServerStatus = 0";
                        break;
                    default:
                        break;
                }
                // When no case matched, res comes back with no error and nothing is executed, so
                // callers cannot tell this from a successful update.
                if (string.IsNullOrEmpty(updateQStr))
                    return res;
                // The command is sent as text because it is a literal SQL statement rather than a
                // procedure name. The string is always one of the fixed literals above.
                res.AddReturnedValue(await c.ExecuteNoneQueryAsync(updateQStr, null, tranName, token, "", CommandType.Text));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }

        public async override Task<IEnumerable<ProductDiscountModel>> GetAllDiscountModelAsync(bool KardexStandard, System.Threading.CancellationToken token, string tranName)
        {
            BaseModelContext c = await dbContext.GetContextAsync(tranName);
            try
            {
                var res = new List<ProductDiscountModel>();
                List<SqlParameter> qSp = new List<SqlParameter>
                {
                    new SqlParameter("@Meyar_Kardex", KardexStandard)
                };
                // The bool flag is the only parameter the discount procedure receives.
                using (DbDataReader dr = await c.ExecuteReaderAsync(@"sp_Products_Discount", qSp, tranName, token, CommandType.StoredProcedure))
                {
                    while (await dr.ReadAsync(token))
                    {
                        res.Add(LoadData(dr));
                        // This is checked after each row is added. On disposal or cancellation the
                        // method returns null rather than the partial list, so callers must handle
                        // null.
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return null;
                    }
                    // The reader is closed explicitly before returning, and the using block
                    // disposes it again on every exit path.
                    dr.Close();
                    return res;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // The finally block runs on the normal return, the early null return and the
                // rethrow. The context is disposed only when no transaction name was given, so a
                // context tied to a named transaction is left open.
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync();
            }
        }

        /// <summary>
        /// Maps one reader row to a ProductDiscountModel. Each column is assigned only when it is
        /// not DBNull, so null columns leave the model's defaults. Every named column must exist in
        /// the result set, or the indexer throws.
        /// </summary>
        private ProductDiscountModel LoadData(System.Data.Common.DbDataReader dr)
        {
            try
            {
                ProductDiscountModel n = new ProductDiscountModel();
                if (dr["Guid"] != DBNull.Value)
                {
                    n.Guid = (Guid)dr["Guid"];
                }

                if (dr["GuidGroup"] != DBNull.Value)
                {
                    n.GroupGuid = (Guid)dr["GuidGroup"];
                }

                if (dr["Code"] != DBNull.Value)
                {
                    // The Code column is stored as a string in IdProduct, whatever its database
                    // type.
                    n.IdProduct = dr["Code"].ToString();
                }

                if (dr["name"] != DBNull.Value)
                {
                    n.Name = dr["name"].ToString();
                }

                if (dr["KardexPrice"] != DBNull.Value)
                {
                    // A direct cast requires the column to be a SQL decimal. Any other numeric
                    // type throws InvalidCastException here.
                    n.KardexPrice = (decimal)dr["KardexPrice"];
                }

                if (dr["Sell1"] != DBNull.Value)
                {
                    n.Sell1 = (decimal)dr["Sell1"];
                }

                if (dr["DiscountPercent"] != DBNull.Value)
                {
                    // This value is converted through its string form and ParseToDecimal, so
                    // unlike the direct casts it is not tied to a decimal column type.
                    n.DiscountPercent = dr["DiscountPercent"].ToString().ParseToDecimal(decimal.Zero, 3);
                }

                if (dr["SoodSell1"] != DBNull.Value)
                {
                    // SoodSell1 maps to Prefit, and Sell1Percent_Saved maps to PrefitPercent
                    // below, so the column and property names differ.
                    n.Prefit = (decimal)dr["SoodSell1"];
                }

                if (dr["Sell1Percent_Saved"] != DBNull.Value)
                {
                    n.PrefitPercent = dr["Sell1Percent_Saved"].ToString().ParseToDecimal(decimal.Zero, 3);
                }

                if (dr["VahedName"] != DBNull.Value)
                {
                    n.VahedName = dr["VahedName"].ToString();
                }

                return n;
            }
            catch (Exception ex)
            {
                // A bad row aborts the whole read. The exception is logged here and again by
                // GetAllDiscountModelAsync before it reaches the caller.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
