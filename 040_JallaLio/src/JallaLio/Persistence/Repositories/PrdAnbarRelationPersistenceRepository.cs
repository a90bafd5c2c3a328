/*
 * Reads product order-point rows from a stored procedure into models and changes or deletes
 * product–depot relation rows through other stored procedures. Every method takes its context from
 * the shared dbContext by tranName. The read method disposes its context only when no transaction
 * name was given. The two write methods require a transaction name and leave the context open.
 * Read failures are logged and rethrown, while write failures inside the try blocks are returned
 * in a ReturnedSaveFuncInfo.
 */
using JallaLio.Model;
using EntityCache.Models.Accounting.Prd;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class PrdAnbarRelationPersistenceRepository : PrdAnbarRelationPersistenceRepositoryBase
    {
        public PrdAnbarRelationPersistenceRepository(ContextHolder context) : base(context)
        {
        }
        /// <summary>
        /// Returns one model per row of sp_products_PointOrder. If tranName is null or empty, the
        /// context belongs to this call alone and the finally block disposes it; otherwise it stays
        /// open for the rest of the caller's transaction.
        /// </summary>
        public override async Task<IEnumerable<ProductOrderPointModel>> GetAllProductOrderpointsAsync(CancellationToken token, string tranName)
        {
            List<ProductOrderPointModel> info = null;
            var c = await dbContext.GetContextAsync(tranName);
            try
            {
                // Passing null for the parameters runs the procedure with no arguments.
                var dr = await c.ExecuteReaderAsync("sp_products_PointOrder", null, tranName, token, CommandType.StoredProcedure);
                info = new List<ProductOrderPointModel>();
                while (await dr.ReadAsync())
                {
                    info.Add(LoadData(dr));
                }
                // Closing the reader here lets the same connection run further commands in the
                // caller's transaction.
                dr.Close();
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown, so the caller gets an exception, never a partial
                // list.
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync();
            }
            return info;
        }

        /// <summary>
        /// Copies columns by name and skips any DBNull, so a null column leaves the model's default
        /// value. Guid, decimal, DateTime and bool columns use direct casts, so the SQL type must
        /// match exactly or an InvalidCastException is logged and rethrown. Height, Width, Min and
        /// amount go through ToString().ParseToDecimal() instead, so any column type whose text
        /// parses will do. If the procedure leaves out a named column, the indexer throws.
        /// </summary>
        private ProductOrderPointModel LoadData(DbDataReader dr)
        {
            var Ordpoint = new ProductOrderPointModel();
            try
            {
                if (dr["Guid"] != DBNull.Value)
                    Ordpoint.ProductGuid = (Guid)dr["Guid"];

                if (dr["IdProduct"] != DBNull.Value)
                    Ordpoint.IdProduct = dr["IdProduct"].ToString();

                if (dr["name"] != DBNull.Value)
                    Ordpoint.ProductName = dr["name"].ToString();

                if (dr["description"] != DBNull.Value)
                    Ordpoint.ProductDescription = dr["description"].ToString();

                if (dr["buy1"] != DBNull.Value)
                    Ordpoint.Buy1 = (decimal)dr["buy1"];

                if (dr["buy2"] != DBNull.Value)
                    Ordpoint.Buy2 = (decimal)dr["buy2"];

                if (dr["buy3"] != DBNull.Value)
                    Ordpoint.Buy3 = (decimal)dr["buy3"];

                if (dr["sell1"] != DBNull.Value)
                    Ordpoint.Sell1 = (decimal)dr["sell1"];

                if (dr["sell2"] != DBNull.Value)
                    Ordpoint.Sell2 = (decimal)dr["sell2"];

                if (dr["sell3"] != DBNull.Value)
                    Ordpoint.Sell3 = (decimal)dr["sell3"];

                if (dr["sell4"] != DBNull.Value)
                    Ordpoint.Sell4 = (decimal)dr["sell4"];

                if (dr["sell5"] != DBNull.Value)
                    Ordpoint.Sell5 = (decimal)dr["sell5"];

                if (dr["sell6"] != DBNull.Value)
                    Ordpoint.Sell6 = (decimal)dr["sell6"];

                if (dr["sell7"] != DBNull.Value)
                    Ordpoint.Sell7 = (decimal)dr["sell7"];

                if (dr["sell8"] != DBNull.Value)
                    Ordpoint.Sell8 = (decimal)dr["sell8"];

                if (dr["pic"] != DBNull.Value)
                    Ordpoint.Pic = dr["pic"].ToString();

                if (dr["Modified"] != DBNull.Value)
                    Ordpoint.Modified = (DateTime)dr["Modified"];

                if (dr["Height"] != DBNull.Value)
                    Ordpoint.Height = dr["Height"].ToString().ParseToDecimal();

                if (dr["Width"] != DBNull.Value)
                    Ordpoint.Width = dr["Width"].ToString().ParseToDecimal();

                if (dr["T1"] != DBNull.Value)
                    Ordpoint.T1 = dr["T1"].ToString();

                if (dr["T2"] != DBNull.Value)
                    Ordpoint.T2 = dr["T2"].ToString();

                if (dr["T3"] != DBNull.Value)
                    Ordpoint.T3 = dr["T3"].ToString();

                if (dr["T4"] != DBNull.Value)
                    Ordpoint.T4 = dr["T4"].ToString();

                if (dr["T5"] != DBNull.Value)
                    Ordpoint.T5 = dr["T5"].ToString();

                if (dr["T6"] != DBNull.Value)
                    Ordpoint.T6 = dr["T6"].ToString();

                if (dr["T7"] != DBNull.Value)
                    Ordpoint.T7 = dr["T7"].ToString();

                if (dr["T8"] != DBNull.Value)
                    Ordpoint.T8 = dr["T8"].ToString();

                if (dr["GuidGroup"] != DBNull.Value)
                    Ordpoint.GroupGuid = (Guid)dr["GuidGroup"];

                if (dr["GuidVahed"] != DBNull.Value)
                    Ordpoint.VahedGuid = (Guid)dr["GuidVahed"];

                // The Anbar columns fill the Depot properties of the model.
                if (dr["AnbarName"] != DBNull.Value)
                    Ordpoint.DepotName = dr["AnbarName"].ToString();

                if (dr["AnbarDescription"] != DBNull.Value)
                    Ordpoint.DepotDescription = dr["AnbarDescription"].ToString();

                if (dr["GroupName"] != DBNull.Value)
                    Ordpoint.GroupName = dr["GroupName"].ToString();

                if (dr["VahedName"] != DBNull.Value)
                    Ordpoint.VahedName = dr["VahedName"].ToString();

                // The procedure's Min column becomes OrderPoint.
                if (dr["Min"] != DBNull.Value)
                    Ordpoint.OrderPoint = dr["Min"].ToString().ParseToDecimal();

                if (dr["AnbarGuid"] != DBNull.Value)
                    Ordpoint.DepotGuid = (Guid)dr["AnbarGuid"];

                if (dr["Status"] != DBNull.Value)
                    Ordpoint.ProductStatus = (bool)dr["Status"];

                if (dr["amount"] != DBNull.Value)
                    Ordpoint.Amount = dr["amount"].ToString().ParseToDecimal();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Ordpoint;
        }

        /// <summary>
        /// Runs the delete procedure once for each non-empty product Guid in the same transaction.
        /// Each result is appended to res. For example, three Guids with one Guid.Empty give two
        /// calls and two results.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAnbarRelationsAsync(IEnumerable<Guid> prdGuids, CancellationToken token, string tranName = null)
        {
            // A missing transaction name throws before anything runs, so the deletes never execute
            // outside a caller-controlled transaction.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using (var monitor = new JaegerMonitor(nameof(RemoveAnbarRelationsAsync)))
            {
                var res = new ReturnedSaveFuncInfo();
                try
                {
                    List<SqlParameter> sqlParameters;
                    var m = await dbContext.GetContextAsync(tranName);
                    // The context must be an Acc_ModelContext; otherwise the as-cast gives null
                    // and the first call fails inside the try.
                    var dbcontext = m as Acc_ModelContext;
                    foreach (var prdGuid in prdGuids)
                    {
                        if (prdGuid != Guid.Empty)
                        {
                            sqlParameters = new List<SqlParameter>
                                {
                                    new SqlParameter("@PrdGuid",prdGuid),
                                };
                            res.AddReturnedValue(await dbcontext.ExecuteNoneQueryAsync("sp_Acc_PrdAnbarRelation_DeleteByPrdGuid", sqlParameters, tranName, token, "", CommandType.StoredProcedure));
                        }
                    }
                    // This return is reached only on success; after an exception, control goes
                    // through the catch to the return below.
                    return res;
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    // Results added before the failure stay in res together with the exception, so
                    // the caller can see how far the loop got.
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                }
                return res;
            }
        }

        /// <summary>
        /// Adds a signed quantity to the stock amount of one product in one depot through
        /// sp_Acc_PrdAnbarRelation_UpdateAmount.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> UpdateAccountAsync(ProductsChanges productsChanges, bool rollback, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using (var monitor = new JaegerMonitor(nameof(UpdateAccountAsync)))
            {
                var ret = new ReturnedSaveFuncInfo();
                // These checks sit outside the try, so an empty product or depot Guid throws to
                // the caller instead of being returned in ret. A null productsChanges passes both
                // checks, because a null Guid? never equals Guid.Empty, and is then handled below.
                if (productsChanges?.PrdGuid == Guid.Empty)
                    throw new InvalidOperationException($"prdGuid is empty!");
                if (productsChanges?.depGuid == Guid.Empty)
                    throw new InvalidOperationException($"DepotGuid is empty!");
                try
                {
                    // A null change set returns an empty result and makes no database call.
                    if (productsChanges == null)
                        return ret;
                    // With rollback, the quantity is negated: qt 5 is sent as -5, so applying a
                    // change and then rolling it back cancels out.
                    decimal qt = rollback ? -productsChanges.qt : productsChanges.qt;
                    var db = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;
                    var sqlParameters = new List<SqlParameter>
                    {
                       new SqlParameter("@qt",qt),
                       new SqlParameter("@prdGuid",productsChanges.PrdGuid),
                       new SqlParameter("@depotGuid",productsChanges.depGuid),
                    };
                    ret.AddReturnedValue(await db.ExecuteNoneQueryAsync("sp_Acc_PrdAnbarRelation_UpdateAmount", sqlParameters, tranName, token, "", CommandType.StoredProcedure));
                }
                catch (Exception ex)
                {
                    // The log entry carries the change set as JSON, and the exception is returned
                    // in ret instead of thrown.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "Data:" + Json.ToStringJson(productsChanges, false));
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
    }
}
