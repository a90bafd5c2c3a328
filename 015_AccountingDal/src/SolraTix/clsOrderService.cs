/*
 * Moves service rows from the [Order.ServiceDetail] table into factor details and deletes each
 * moved row from that table. SaveOnAccountingV5 drives the run: unless the settings flag says the
 * step is done, it waits for six other transfer tasks, reads the rows, then saves and deletes them
 * one by one inside a single transaction. It commits only if no error was recorded and rolls back
 * otherwise. It always reports the outcome on the OrderService task of the shared aggregator and
 * in the settings flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache;
using PacketParser;
using PacketParser.Entities;
using System.Data.SqlClient;
using System.Threading;
using PacketParser.BusinessLayer;
using JallaLio.AssistanceClasses;
using PacketParser.Entities.Accounting;
using BackUpDLL;
using BackUpDLL.Assistance;
using PacketParser.Settings.Accounting;
using JallaLio;

namespace SolraTix
{
    /// <summary>
    /// One staging row, with the Guids that the read query resolves through its joins.
    /// </summary>
    public class clsOrderService
    {
        public Guid Guid { get; set; }
        public int OrderId { get; set; }
        public Guid ServiceTafsilGuid { get; set; }
        public Guid ServiceMoeinGuid { get; set; } 
        public Guid VahedGuid { get; set; }
        public Guid ProductGuid { get; set; }

        public double Amount { get; set; }
        public decimal Price { get; set; }
        public decimal RowSum { get; set; }
        public string Description { get; set; }

      
     

        /// <summary>
        /// Copies a column only when it is not DBNull, so missing values keep their defaults
        /// (Guid.Empty, 0 or null). The casts unbox directly, so each column's SQL type must match
        /// exactly. If any cast throws, the error is logged and the partly filled object is still
        /// returned.
        /// </summary>
        static clsOrderService LoadData(SqlDataReader dr)
        {
            clsOrderService nd = new clsOrderService();
            try
            {
                
                // Unboxing to double only succeeds when QT comes back as a SQL float.
                if (dr["QT"] != DBNull.Value) nd.Amount = (double)dr["QT"];
                if (dr["Description"] != DBNull.Value) nd.Description = dr["Description"].ToString();
                if (dr["Guid"] != DBNull.Value) nd.Guid = (Guid)dr["Guid"];
                if (dr["OrderID"] != DBNull.Value) nd.OrderId = (int)(dr["OrderID"]);
                if (dr["Price"] != DBNull.Value) nd.Price = (decimal)dr["Price"];
                if (dr["RowSum"] != DBNull.Value) nd.RowSum = (decimal)dr["RowSum"];
                if (dr["ServiceTafsilGuid"] != DBNull.Value) nd.ServiceTafsilGuid = (Guid)dr["ServiceTafsilGuid"];
                if (dr["ServiceMoeinGuid"] != DBNull.Value) nd.ServiceMoeinGuid = (Guid)dr["ServiceMoeinGuid"];                 
                if (dr["VahedGuid"] != DBNull.Value) nd.VahedGuid = (Guid)dr["VahedGuid"];
                // PrdGuid is the query's alias for Services.GUID.
                if (dr["PrdGuid"] != DBNull.Value) nd.ProductGuid = (Guid)dr["PrdGuid"];
                
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }         
            return nd;
        }
         
        /// <summary>
        /// Returns null when the staging table does not exist or the thread is aborted, which ends
        /// up as "nothing to save" in SaveRangeAsync; any other error is logged and rethrown.
        /// </summary>
        static async Task<List<clsOrderService>> list_Server_OrderServiceDetailAsync(CancellationToken token, string connectionString)
        {
            try
            {                
                // If the table is not found, this returns null, so the caller has nothing to save
                // and reports success.
                var exists = await JallaLio.AssistanceClasses.SqlServerTableInformation.GetAllAsync(connectionString, new string[] { "Order.ServiceDetail" });
                if (exists == null || !exists.Any())
                    return null;
                

                List<clsOrderService> list = new List<clsOrderService>();
                SqlConnection cmd = new SqlConnection(connectionString);
                // Because every join is an inner join, rows are skipped when their SRVID has no
                // Services row, no matching tafsil, no parent moein or no unit. Moein is the
                // parent HesabTree node of the tafsil node.
                SqlCommand command = new SqlCommand("Select [dbo].[Order.ServiceDetail].*,Services.GUID As PrdGuid,Tafsil.GUID as ServiceTafsilGuid,Moein.GUID as ServiceMoeinGuid,[Services_Vahed].GUID as VahedGuid From [dbo].[Order.ServiceDetail] inner join [Services] on [dbo].[Order.ServiceDetail].SRVID=[Services].HesabID inner join [HesabTree] as Tafsil on [Services].HesabID=Tafsil.HesabID and [Services].HesabType= Tafsil.HesabType inner join [HesabTree] as Moein on Tafsil.Parent=Moein.ID inner join [Services_Vahed] on [Services].VahedID=[Services_Vahed].ID", cmd);
                cmd.Open();
                SqlDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    // On cancellation the loop stops and the rows read so far are returned rather
                    // than thrown.
                    if (token.IsCancellationRequested)
                        break;

                    list.Add(LoadData(dr));
                }
                dr.Close();
                cmd.Close();
                return list;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (ThreadAbortException)
            {
                return null;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

           

        }
        /// <summary>
        /// Returns and publishes the accumulated result; exceptions are recorded in it rather than
        /// rethrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string connectionString, TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            SqlTransaction tr = null;

            try
            {
                // A true flag means this step already completed, so it signals success with an
                // empty result and exits before the finally block's work.
                if (sett.OrderService)
                {
                    transferwaiter.OrderService.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret);
                    return ret;
                }

                // The await ends only once the Product, Tafsil, Service, ServiceVahed,
                // ServiceGroup and Moein tasks have all completed.
                await Task.WhenAll(transferwaiter.Product.TaskStatus.Task,
                transferwaiter.Tafsil.TaskStatus.Task, transferwaiter.Service.TaskStatus.Task,
                transferwaiter.ServiceVahed.TaskStatus.Task, transferwaiter.ServiceGroup.TaskStatus.Task,
                transferwaiter.Moein.TaskStatus.Task);

                // The default token is never cancelled, so the read runs to the end of the table.
                var data = await list_Server_OrderServiceDetailAsync(default(CancellationToken), connectionString);

                using (var cmd = new SqlConnection(connectionString))
                {
                    cmd.Open();
                    // SaveRangeAsync and RemoveAsync both run their commands on tr.Connection, so
                    // every write lands in this transaction.
                    tr = cmd.BeginTransaction();

                    ret.AddReturnedValue(await SaveRangeAsync(connectionString,data,tr));


                    // Without a commit, the finally block rolls back any partial inserts and
                    // deletes.
                    if (!ret.HasError)
                        tr.Commit();
                    cmd.Close();
                }

           

            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Serilog.Log.Error(ex, "");
            }
            finally
            {
                // tr stays null when the failure happened before the transaction began, so there
                // is nothing to roll back.
                if (ret.HasError && tr != null)                
                    ret.AddReturnedValue(SqlUtilities.RollBackTran(tr));
                

                // Storing success here makes a later call take the early exit at the top.
                sett.OrderService = !ret.HasError;
                // TrySetResult does not throw if the task was already completed, and it resumes
                // any step awaiting this one.
                transferwaiter.OrderService.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);

            }

            return ret;


        }
        /// <summary>
        /// Stops at the first error, leaving the caller to roll back everything written so far.
        /// </summary>
        static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string sqlConnectionString, List<clsOrderService> items, SqlTransaction tr)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                if (items == null || !items.Any())
                    return res;

                // Every row is saved into this single depot; a missing or empty Guid aborts before
                // any write.
                var defaultDepot = (Guid?)await clsDepot.GetTopDepotGuidAsync(sqlConnectionString, tr);
                if ((defaultDepot ?? Guid.Empty) == Guid.Empty)                 
                    res.AddError("هیچ انباری در نرم افزار یافت نشد");
                

                if (res.HasError)
                    return res;
             
                  // One command is reused for all rows; clearing its parameters on each pass keeps
                  // values from the previous row out of the call.
                  SqlCommand cmd = new SqlCommand("[sp_FactorDetails_Save]", tr.Connection, tr) { CommandType = System.Data.CommandType.StoredProcedure };                
                foreach (var item in items)
                {
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@OrderID", item.OrderId);
                    cmd.Parameters.AddWithValue("@PRODUCTGuid", item.ProductGuid);
                    cmd.Parameters.AddWithValue("@Quantity", item.Amount);
                    cmd.Parameters.AddWithValue("@Price", item.Price);
                    cmd.Parameters.AddWithValue("@DEPOTGuid", defaultDepot);
                    cmd.Parameters.AddWithValue("@Description", item.Description);
                    cmd.Parameters.AddWithValue("@VGuid", item.VahedGuid);
                    cmd.Parameters.AddWithValue("@GUID", item.Guid);
                    // These two values are the same constants for every row.
                    cmd.Parameters.AddWithValue("@TotalBazaryab", 0);
                    cmd.Parameters.AddWithValue("@FactorType", 3);
                    

                    _ = await cmd.ExecuteNonQueryAsync();
                    // The source row is deleted in the same transaction right after it is saved. A
                    // rollback therefore restores it, and a rerun can save it again.
                    res.AddReturnedValue(await RemoveAsync(item.Guid, tr));
                    if (res.HasError)
                        return res;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;

        }
        /// <summary>
        /// Errors are logged and returned in the result instead of thrown, so SaveRangeAsync checks
        /// HasError after each call.
        /// </summary>
        static async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, SqlTransaction tr)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {

                SqlCommand cmd = new SqlCommand("Delete From [Order.ServiceDetail] where Guid=@Guid", tr.Connection, tr);
                cmd.Parameters.AddWithValue("@Guid", guid);
                _ = await cmd.ExecuteNonQueryAsync();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;

        }
    }
}
