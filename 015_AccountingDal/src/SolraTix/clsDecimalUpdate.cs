/*
 * Copies currency price changes from the DecimalUpdates table into the accounting store as a
 * transfer step that runs after the currency step. SaveOnAccountingV5 waits for the Decimal task,
 * reads the rows through list_Server_DecimalAsync and LoadData, then maps and saves them. It
 * reports the outcome to the shared TransferSqquestAggregator. Its DecimalUpdate task is completed
 * on every exit path, and the settings flag records success so a finished step is skipped next
 * time.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using JallaLio.AssistanceClasses;
using System.Threading.Tasks;
using Serilog;
using EntityCache;
using PacketParser.Settings.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Business.Accounting;

namespace SolraTix
{

    public class clsDecimalUpdate
    {
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, string connectionString, TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                using (new JaegerMonitor())
                {
                    // A true flag means an earlier run succeeded, so the step reports success at
                    // once; the finally block still runs after this return.
                    if (sett.DecimalUpdate) { transferwaiter.DecimalUpdate.TaskStatus.TrySetResult(!ret.HasError); transferwaiter.ReturnedResult.AddReturnedValue(ret); return ret; }
                    transferwaiter.AddOtherInformation("درحال انتظار نوسانات ارز برای ارزها");
                    // Only completion matters; the step continues even if the currency step
                    // finished with false.
                    _ = await Task.WhenAll(transferwaiter.Decimal.TaskStatus.Task);

                    transferwaiter.AddOtherInformation("شروع عملیات انتقال نوسانات ارزی");
                    var lst = await list_Server_DecimalAsync(default!, connectionString);
                    var decBusiness = await DecimalUpdatedMapper.Instance.MapListAsync(contextGuid, lst);

                    await transferwaiter.Decimal.TaskStatus.Task;

                    // An error in the merged save result ends the step here, after the message is
                    // passed to the aggregator.
                    ret.AddReturnedValue(await DecimalUpdatesBusiness.SaveRangeAsync(default!, decBusiness));
                    if (ret.HasError) { transferwaiter.AddOtherError("خطا در ذخیره سازی نوسانات ارزی " + ret.GetErrorMessage()); return ret; }
                    transferwaiter.AddOtherSuccess($"پایان انتقال نوسانات ارزی با انتقال {decBusiness?.Count ?? 0} نوسان");
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex, "");
                Log.Error(ex, "");
                transferwaiter.AddOtherError("خطا در انتقال نوسانات ارزی " + ex.Message);
            }
            finally
            {
                // A failure leaves the flag false, so the next run retries this step.
                sett.DecimalUpdate = !ret.HasError;
                transferwaiter.DecimalUpdate.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }

        /// <summary>
        /// Returns null when the DecimalUpdates table is absent; cancellation returns the rows read
        /// so far, and any other error is logged and rethrown.
        /// </summary>
        public static async Task<List<WebDecimalUpdates>> list_Server_DecimalAsync(CancellationToken token, string connectionString)
        {
            try
            {
                var lstTable = await SqlServerTableInformation.GetAllAsync(connectionString, new string[] { "DecimalUpdates" });
                if (lstTable == null || !lstTable.Any()) { return null; }
                List<WebDecimalUpdates> lst = new();
                SqlConnection con = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand($"Select * From DecimalUpdates", con);
                await con.OpenAsync();
                using SqlDataReader dr = await cmd.ExecuteReaderAsync();
                while (await dr.ReadAsync())
                {
                    if (token.IsCancellationRequested) { break; }

                    lst.Add(LoadData(dr, connectionString));
                }

                dr.Close();
                con.Close();

                return lst;
            }
            catch (OperationCanceledException) { throw; }

            catch (ThreadAbortException) { return null; }

            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Every copied change is marked active and given a new Guid, so repeated runs produce new
        /// identities for the same source rows.
        /// </summary>
        private static WebDecimalUpdates LoadData(SqlDataReader dr, string connectionString)
        {
            WebDecimalUpdates web = new WebDecimalUpdates();
            try
            {
                web.Status = true;
                web.Guid = Guid.NewGuid();
                // The Price and DateM casts throw on DBNull; the error is logged and rethrown,
                // which aborts the whole read.
                web.Price = (decimal)dr["Price"];
                web.DateM = (DateTime)dr["DateM"];
                // A null DecimalGuid leaves the property unset instead of failing the cast, so
                // changes without a currency link are still copied.
                if (dr["DecimalGuid"] != DBNull.Value)
                {
                    web.DecimalGuid = (Guid)dr["DecimalGuid"];
                }
                web.Modified = DateTime.Now;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return web;
        }
    }
}
