/*
 * Copies customer cards from a SQL Server database into the accounting store as one step of a
 * staged transfer. SaveOnAccountingV5 reads the cards through list_Server_CardsAsync and LoadData,
 * waits for the customer step, then maps and saves them. It reports progress and the outcome to
 * the shared TransferSqquestAggregator. The CustomerCard task is completed on every exit path, so
 * steps waiting on it are released, and the settings flag records success so a finished step is
 * skipped next time.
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
using EntityCache.Business.Customers;
using EntityCache.Mapping.BusinessMappers.Customer;

namespace SolraTix
{

    public class clsCustomerCard
    {
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid ,string connectionString, TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // A true flag means an earlier run succeeded, so the step reports success at once;
                // the finally block still runs after this return.
                if (sett.CustomerCard) { transferwaiter.CustomerCard.TaskStatus.TrySetResult(!ret.HasError); transferwaiter.ReturnedResult.AddReturnedValue(ret); return ret; }

                transferwaiter.AddCustomerInformation("شروع عملیات دریافت کارت مشتریان");
                // The source rows are read before waiting on the customer step, so this read can
                // overlap with the customer transfer.
                var lst = await list_Server_CardsAsync( contextGuid, default!, connectionString);

                transferwaiter.AddCustomerInformation("درحال انتظار کارت مشتریان برای لیست اشخاص");
                // Only completion is awaited; a false result from the customer step does not stop
                // the cards from being saved.
                await transferwaiter.Customers.TaskStatus.Task;

                using (new JaegerMonitor())
                {
                    transferwaiter.AddCustomerInformation("شروع عملیات ذخیره سازی کارت مشتریان");
                    var business = await CusCardMapper.Instance.MapListAsync(contextGuid, lst,default,"");

                    // Saves locally only (send2server false) with up to 10 tries, reporting
                    // progress through the card step's percentage callback.
                    ret.AddReturnedValue(await CusCardBusiness.SaveRangeAsync(system: EnSystem.Web, items: business, send2server: false, priority: Priority.Normal, tryCount: 10, tranName: "", token: default, percentCompleted: transferwaiter.CustomerCard.PercentageAction));
                    if (ret.HasError)
                    {
                        transferwaiter.AddCustomerError("خطا در ذخیره سازی کارت مشتریان " + ret.GetErrorMessage());
                        return ret;
                    }
                    transferwaiter.AddCustomerSuccess($"پایان عملیات انتقال کارت مشتریان با انتقال {business?.Count ?? 0} کارت");
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex, "");
                Log.Error(ex, "");
                transferwaiter.AddCustomerError("خطا در انتقال کارت مشتریان " + ex.Message);
            }
            finally
            {
                // A failure leaves the flag false, so the next run retries this step; TrySetResult
                // does not throw if the task was already completed.
                sett.CustomerCard = !ret.HasError;
                transferwaiter.CustomerCard.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }

        /// <summary>
        /// Returns null when the CustomerCards table is absent and rethrows any other
        /// error, so callers can tell a read failure from an empty table.
        /// </summary>
        public static async Task<List<WebCusCard>> list_Server_CardsAsync(string contextGuid,CancellationToken token, string connectionString)
        {
            try
            {
                var lstTable = await SqlServerTableInformation.GetAllAsync(connectionString, new string[] { "CustomerCards" });
                if (lstTable == null || !lstTable.Any()) { return null; }
                List<WebCusCard> rt = new List<WebCusCard>();
                SqlConnection con = new SqlConnection(connectionString);
                // The inner join drops cards whose CustId matches no customer row, and adds the
                // owning customer's Guid as CustomerGuid for LoadData.
                SqlCommand cmd = new SqlCommand($"Select CustomerCards.*,Customers.Guid as CustomerGuid from CustomerCards inner join Customers on Customers.Id=CustomerCards.CustId", con);
                con.Open();
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Cancellation ends the loop and returns the rows read so far instead of
                    // throwing.
                    if (token.IsCancellationRequested) { break; }
                    rt.Add(LoadData(dr));
                }

                dr.Close();
                con.Close();

                return rt;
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
        /// Builds one card from the current row; a cast on a DBNull column throws and is logged and
        /// rethrown, while DBNull text columns become empty strings through ToString.
        /// </summary>
        private static WebCusCard LoadData(SqlDataReader dr)
        {
            WebCusCard web = new WebCusCard();
            try
            {
                web.Description = dr["Description"].ToString()!;
                web.Status = (bool)dr["ST"];
                // A fresh Guid is generated on each read, so the same source card gets a different
                // Guid every time it is copied.
                web.Guid = Guid.NewGuid();
                web.CardName = dr["Name"].ToString();
                web.CusGuid = (Guid)dr["CustomerGuid"];
                web.CardNo = dr["CardNO"].ToString()!;
                web.Pass = dr["Pass"].ToString()!;
                web.DateStart = (DateTime)dr["DateStart"];
                web.DateExpire = (DateTime)dr["DateExpire"];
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
