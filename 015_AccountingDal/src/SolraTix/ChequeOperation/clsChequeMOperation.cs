/*
 * Copies received-cheque operation rows from the source database into the accounting entities in
 * one transfer step. TransferAsync skips the work if the settings flag says it already succeeded.
 * Otherwise it reads every row with GetAllAsync and LoadData, groups the rows by cheque, and saves
 * each group through ChequeMOperationBusiness. It reports progress per cheque, then records the
 * outcome in the settings flag, the aggregator's task status and its result list.
 * UpdateStatusAsync separately copies differing statuses between two reception-cheque tables, and
 * UpdateTransferDateAsync stamps a transfer date on the table that matches a cheque state.
 */
using EntityCache.Business.Accounting.Cheque;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using Serilog;
using AccountingDal;

namespace SolraTix.ChequeOperation
{
    public class clsChequeMOperation
    {
        public static async Task<ReturnedSaveFuncInfo> TransferAsync(string contextGuid, EntityCache.TransferSqquestAggregator transferwaiter, TransferSettings sett, Action<PercenteCompletedEventArgs> percentCompleted)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                using (new JaegerMonitor())
                {
                    // A true flag means an earlier run finished without error, so nothing is read.
                    // The finally block still runs after this return; its TrySetResult has no
                    // effect because the task already has a result.
                    if (sett.ChequeMOperation)
                    {
                        transferwaiter.ChequeMOperation.TaskStatus.TrySetResult(!ret.HasError);
                        transferwaiter.ReturnedResult.AddReturnedValue(ret);
                        return ret;
                    }

                    transferwaiter.AddOtherInformation("شروع انتقال عملیات چک های اشخاص (دریافت شده)");
                    // A fresh CancellationToken is never cancelled, so GetAllAsync always reads
                    // the full result set here.
                    List<ChequeMOperationVersion5> list = await GetAllAsync(contextGuid, new CancellationToken());
                    // This return still passes through finally. An empty result, or null from a
                    // thread abort in GetAllAsync, therefore marks the step as successful in the
                    // settings flag.
                    if (list == null || !list.Any())
                        return ret;
                    // Each distinct ChequeGuid becomes one save batch holding all of that cheque's
                    // operation rows. For example, rows for cheque A, A, B give two batches: A
                    // with two rows and B with one.
                    var lstAllGuid = list.Select(q => q.ChequeGuid).Distinct();
                    int i = 0;

                    // Each progress callback gets its own token. Creating a new one cancels the
                    // token handed to the previous callback, so a listener can drop work for
                    // progress that is already out of date.
                    CancellationTokenSource invokeToken = new CancellationTokenSource();
                    foreach (var itemGuid in lstAllGuid)
                    {
                        i++;
                        // An empty cheque guid aborts the whole transfer. The exception is caught
                        // below, logged, and recorded as the step's error.
                        if (itemGuid == Guid.Empty)
                        {
                            throw new ArgumentException("ChequeGuid is Empty");
                        }

                        var newList = list.Where(q => q.ChequeGuid == itemGuid);
                        // Batches are saved one at a time, and the first failing batch stops the
                        // loop. Batches saved before the failure are not undone here.
                        ret.AddReturnedValue(await ChequeMOperationBusiness.SaveRangeAsync(contextGuid, newList, EnSystem.Sepidar, default));
                        if (ret.HasError)
                        {
                            return ret;
                        }

                        if (percentCompleted != null)
                        {
                            invokeToken?.Cancel();
                            invokeToken = new CancellationTokenSource();
                            CancellationToken token = invokeToken.Token;
                            // The total is the number of rows while i counts cheque batches. With
                            // rows A, A, B the callbacks receive (3, 1) and then (3, 2).
                            percentCompleted(new PercenteCompletedEventArgs(list.Count, i, "", token));
                        }
                    }

                    if (ret.HasError)
                    {
                        transferwaiter.AddOtherError("خطا در ذخیره سازی عملیات چک های اشخاص (دریافت شده " + ret.GetErrorMessage());
                    }
                    else
                    {
                        // The count in the success message is the number of rows read, not the
                        // number of distinct cheques.
                        transferwaiter.AddOtherSuccess(string.Format("پایان انتقال عملیات چک های اشخاص (دریافت شده با انتقال {0} چک", list?.Count ?? 0));
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
                transferwaiter.AddOtherError("خطا در انتقال عملیات چک های اشخاص (دریافت شده " + ex.Message);
            }
            finally
            {
                // Saving the outcome in the settings lets the next call skip this step once it has
                // succeeded. A failure leaves the flag false, so the step is retried.
                sett.ChequeMOperation = !ret.HasError;
                transferwaiter.ChequeMOperation.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }
        /// <summary>
        /// Reads all operation rows using the query stored in the ChequeMOperation resource.
        /// Cancellation stops reading and returns the rows read so far. A thread abort returns
        /// null, and any other error is logged and rethrown to the caller.
        /// </summary>
        static async Task<List<ChequeMOperationVersion5>> GetAllAsync(string contextGuid, CancellationToken token)
        {
            try
            {
                List<ChequeMOperationVersion5> lst = new List<ChequeMOperationVersion5>();
                using (SqlConnection con = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand(AccountingDal.Properties.Resources.ChequeMOperation, con))
                {
                    await con.OpenAsync();
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                    {
                        while (await dr.ReadAsync())
                        {
                            // The token is checked only after each ReadAsync returns, because the
                            // reader itself is not given the token. Cancellation therefore takes
                            // effect between rows.
                            if (token.IsCancellationRequested)
                            {
                                break;
                            }

                            lst.Add(LoadData(dr));
                        }

                        dr.Close();
                        con.Close();
                        return lst;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (System.Threading.ThreadAbortException)
            {
                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Maps one reader row to an entity. A DBNull column leaves that property at its default.
        /// The casts unbox directly, so each column's SQL type must match exactly; for example,
        /// SanadNO must be int, not bigint. A mismatch throws InvalidCastException, which is logged
        /// and rethrown.
        /// </summary>
        static ChequeMOperationVersion5 LoadData(SqlDataReader dr)
        {
            try
            {
                ChequeMOperationVersion5 return_Value = new ChequeMOperationVersion5();
                if (dr["DateM"] != DBNull.Value)
                {
                    return_Value.DateM = (DateTime)dr["DateM"];
                }

                if (dr["CashierGuid"] != DBNull.Value)
                {
                    return_Value.CashierGuid = (Guid)dr["CashierGuid"];
                }

                if (dr["SanadNO"] != DBNull.Value)
                {
                    return_Value.SanadNo = (int)dr["SanadNO"];
                }

                if (dr["Aval2re_Transfer"] != DBNull.Value)
                {
                    return_Value.AvalDoreTransfer = (bool)dr["Aval2re_Transfer"];
                }

                if (dr["ChequeGuid"] != DBNull.Value)
                {
                    return_Value.ChequeGuid = (Guid)dr["ChequeGuid"];
                }

                if (dr["MoeinGuid"] != DBNull.Value)
                {
                    return_Value.MoeinGuid = (Guid)dr["MoeinGuid"];
                }

                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    return_Value.TafsilGuid = (Guid)dr["TafsilGuid"];
                }

                if (dr["Guid"] != DBNull.Value)
                {
                    return_Value.Guid = (Guid)dr["Guid"];
                }

                if (dr["NewState"] != DBNull.Value)
                {
                    // NewState goes through its string form before the enum cast, so a tinyint,
                    // smallint or int column all work. For example, a stored 3 becomes "3", then
                    // 3, then (ENUMCheck)3.
                    return_Value.NewState = (ENUMCheck)(int)dr["NewState"].ToString().ParseToShort();
                }

                if (dr["Description"] != DBNull.Value)
                {
                    return_Value.Description = dr["Description"].ToString();
                }

                if (dr["TransferDate"] != DBNull.Value)
                {
                    return_Value.TransferDate = (DateTime)dr["TransferDate"];
                }

                return return_Value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Picks the cheque table that matches the state and sets TransferDate to the database
        /// server's current time for the row with the given guid. Errors are logged and returned in
        /// the result rather than thrown.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(string contextGuid, Guid guid, ENUMCheck state)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                string cmdText = "";
                switch (state)
                {
                    case ENUMCheck.bargashti:
                        cmdText = "Update CheckMBargasht Set TransferDate=GetDate() Where Guid=@guid";
                        break;
                    case ENUMCheck.Bank:
                        cmdText = "Update BankCheck Set TransferDate=GetDate() Where Guid=@guid";
                        break;
                    case ENUMCheck.Sandogh:
                        cmdText = "Update SandoghCheck Set TransferDate=GetDate() Where Guid=@guid";
                        break;
                    case ENUMCheck.OtherSanadOmoomi:
                        cmdText = "Update TempCheckeVosol_Removed Set TransferDate=GetDate() Where Guid=@guid";
                        break;
                }

                // States outside the four handled cases leave the command text empty, so the
                // method returns a result without opening a connection.
                if (string.IsNullOrEmpty(cmdText))
                    return res;
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand(cmdText, cn))
                {
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@guid", guid);
                    await cn.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
        /// <summary>
        /// Copies Status from ReceptionCheck into the Acc_ReceptionCheck row with the same Guid,
        /// but only where the two values differ. Under SQL comparison rules a NULL on either side
        /// never satisfies &lt;&gt;, so those rows are left unchanged. Errors are logged and
        /// returned in the result, not thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateStatusAsync(string contextGuid)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                string cmdText = "update Acc_ReceptionCheck set Status=ReceptionCheck.status from Acc_ReceptionCheck inner join ReceptionCheck on ReceptionCheck.Guid=Acc_ReceptionCheck.Guid Where Acc_ReceptionCheck.Status<>ReceptionCheck.Status";
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand(cmdText, cn))
                {
                    await cn.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
    }
}
