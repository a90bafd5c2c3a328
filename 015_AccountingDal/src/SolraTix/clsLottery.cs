/*
 * Transfers lottery draws from the Lottery table of a source SQL Server database into the
 * accounting store as one step of a larger transfer. SaveOnAccountingV5 skips the work when
 * sett.Lottery shows an earlier success. Otherwise it waits for the user and customer steps, reads
 * the draws through list_Server_LotteryAsync, maps and saves them, and then records the outcome in
 * sett and signals the Lottery task for the steps that wait on it. LoadData turns each source row
 * into a WebLottery and takes the user and customer Guids from the query's joins.
 */
using JallaLio.AssistanceClasses;
using EntityCache;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SolraTix
{
    public class clsLottery
    {

        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, string connectionString, TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // A true flag means an earlier run finished this step, so it only signals success
                // and returns.
                if (sett.Lottery)
                {
                    transferwaiter.Lottery.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret);
                    return ret;
                }
                transferwaiter.AddOtherInformation("درحال انتظار قرعه کشی برای کاربران و اشخاص");
                // The draws refer to users and customers by Guid, so those steps are awaited
                // first. Only their completion is awaited, not a true result.
                await Task.WhenAll(transferwaiter.User.TaskStatus.Task, transferwaiter.Customers.TaskStatus.Task);
                using (new JaegerMonitor())
                {
                    transferwaiter.AddOtherInformation($"شروع عملیات انتقال قرعه کشی");
                    var d = await list_Server_LotteryAsync(new CancellationToken(), connectionString);
                    var business =
                        await LotteryMapper.Instance.MapListAsync(contextGuid, d);
                    // Save progress is reported through the Lottery step's PercentageAction.
                    ret.AddReturnedValue(await LotteryBusiness.SaveRangeAsync(business, false, percentCompleted: transferwaiter.Lottery.PercentageAction));
                    if (ret.HasError)
                    {
                        transferwaiter.AddOtherError($"خطا در ذخیره سازی قرعه کشی {ret.GetErrorMessage()}");
                        return ret;
                    }
                    else
                        transferwaiter.AddOtherSuccess($" پایان انتقال قرعه کشی با انتفال {business?.Count ?? 0} داده");
                }
            }
            catch (Exception e)
            {
                ret.AddReturnedValue(e);
                Log.Error(e, "");
                transferwaiter.AddOtherError($"خطا در انتقال قرعه کشی {e.Message}");
            }
            finally
            {
                // True only when nothing failed, so after a failed run the flag stays false and
                // the step is repeated next time.
                sett.Lottery = !ret.HasError;
                transferwaiter.Lottery.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }


        public static async Task<List<WebLottery>> list_Server_LotteryAsync(CancellationToken token, string connectionString)
        {
            try
            {

                var lSurveys = await SqlServerTableInformation.GetAllAsync(connectionString, new[] { "Lottery" });
                // Returns null, not an empty list, when the source has no Lottery table.
                if (lSurveys == null || !lSurveys.Any()) return null;
                List<WebLottery> lists = new List<WebLottery>();

                var conn = new System.Data.SqlClient.SqlConnection(connectionString);
                // The inner joins drop any draw whose UserID or CUSID has no matching user or
                // customer row. The joined Guids become the cashier and detail-account references.
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("Select Lottery.*,[User].Guid as CashierGuid,Customers.Guid as TafsilGuid From Lottery inner join [User] on [user].id=Lottery.UserID inner join CUSTOMERS on CUSID=Customers.Id", conn);
                conn.Open();
                System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Callers here pass a default token that is never cancelled, so the loop reads
                    // every row.
                    if (token.IsCancellationRequested) break;
                    lists.Add(LoadData(dr, connectionString));
                }
                dr.Close();
                conn.Close();
                return lists;


            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (ThreadAbortException)
            {
                return null;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Read errors are logged and rethrown, so the step reports failure.
                throw;
            }
        }

        private static WebLottery LoadData(System.Data.SqlClient.SqlDataReader dr, string connectionString)
        {
            WebLottery sur = new WebLottery();
            try
            {
                sur.Description = dr["Description"].ToString();
                // The unboxing cast needs ST to hold the enum's underlying type, and DateM below
                // must be non-null; otherwise the row throws and the whole read fails.
                sur.Status = (LotteryStatus)dr["ST"];
                sur.Guid = Guid.NewGuid();
                sur.DateM = (DateTime)dr["DateM"];
                // Each row makes its own lookup against the source database to turn the payment id
                // into a Guid; a draw with no payment keeps a null PardakhtGuid.
                if (dr["PardakhtID"] != DBNull.Value)
                    sur.PardakhtGuid = ClsPardakht.IdToGuid((int)dr["PardakhtID"], connectionString);
                sur.Modified = DateTime.Now;
                sur.TafsilGuid = (Guid)dr["TafsilGuid"];
                sur.CashierGuid = (Guid)dr["CashierGuid"];



            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return sur;
        }


    }
}
