/*
 * Transfers lottery scores from the Lottery_Scores table of a source SQL Server database into the
 * accounting store as one step of a larger transfer. SaveOnAccountingV5 returns at once when
 * sett.LotteryScore records an earlier success. Otherwise it waits for the user and detail-account
 * steps, reads the scores through list_Server_Lottery_ScoreAsync, maps and saves them, and then
 * stores the outcome in sett and signals the LotteryScore task. LoadData turns each row into a
 * WebLotteryScore that is tied to its sale order by Guid.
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
    public class clsLotteryScore
    {
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, string connectionString, TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (sett.LotteryScore)
                {
                    transferwaiter.LotteryScore.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret);
                    return ret;
                }
                transferwaiter.AddOtherInformation("درحال انتظار امتیازات قرعه کشی برای کاربران و حساب ها تفصیلی");
                // Only the completion of the user and detail-account steps is awaited; their true
                // or false result is not checked.
                await Task.WhenAll(transferwaiter.User.TaskStatus.Task, transferwaiter.Tafsil.TaskStatus.Task);
                using (new JaegerMonitor())
                {
                    transferwaiter.AddOtherInformation($"شروع عملیات انتقال امتیازات قرعه کشی");
                    var d = await list_Server_Lottery_ScoreAsync(new CancellationToken(), connectionString);
                    var business =
                        await LotteryScoreMapper.Instance.MapListAsync(contextGuid, d);
                    ret.AddReturnedValue(await LotteryScoreBusiness.SaveRangeAsync(business));
                    if (ret.HasError)
                    {
                        transferwaiter.AddOtherError($"خطا در ذخیره سازی امتیازات قرعه کشی {ret.GetErrorMessage()}");
                        return ret;
                    }
                    else
                        transferwaiter.AddOtherSuccess($"پایان انتقال امتیازات قرعه کشی با انتقال {business?.Count ?? 0} امتیاز");
                }
            }
            catch (Exception e)
            {
                ret.AddReturnedValue(e);
                Log.Error(e, "");
                transferwaiter.AddOtherError($"خطا در انتقال امتیازات قرعه کشی {e.Message}");
            }
            finally
            {
                // After any error the flag stays false, so the next run retries the step.
                // TrySetResult releases any step waiting on this one.
                sett.LotteryScore = !ret.HasError;
                transferwaiter.LotteryScore.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }
        public static async Task<List<WebLotteryScore>> list_Server_Lottery_ScoreAsync(CancellationToken token, string connectionString)
        {
            try
            {

                var lSurveys = await SqlServerTableInformation.GetAllAsync(connectionString, new[] { "Lottery_Scores" });
                // Returns null, not an empty list, when the source has no Lottery_Scores table.
                if (lSurveys == null || !lSurveys.Any()) return null;
                List<WebLotteryScore> lists = new List<WebLotteryScore>();

                var conn = new System.Data.SqlClient.SqlConnection(connectionString);
                // The inner join drops scores whose OrderID has no matching [Order.Sell] row. The
                // join adds only OrderGuid, so TafsilGuid and CashierGuid are read from columns of
                // Lottery_Scores itself.
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("Select Lottery_Scores.*,[order.sell].GUID as OrderGuid From Lottery_Scores inner join [Order.Sell] on Lottery_Scores.OrderID=[Order.Sell].ID ", conn);
                conn.Open();
                System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // The default token passed by the caller is never cancelled, so this check
                    // does not stop the loop here.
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
                // Read errors are logged and rethrown, so the step reports a failure.
                throw;
            }
        }

        private static WebLotteryScore LoadData(System.Data.SqlClient.SqlDataReader dr, string connectionString)
        {
            WebLotteryScore sur = new WebLotteryScore();
            try
            {
                sur.Description = dr["Description"].ToString();
                // The unboxing cast needs ST to hold LotteryStatus's underlying type, and DateM
                // must be non-null, or the row throws.
                sur.Status = (LotteryStatus)dr["ST"];
                sur.Guid = Guid.NewGuid();
                sur.DateM = (DateTime)dr["DateM"];
                sur.Modified = DateTime.Now;
                // TafsilGuid and CashierGuid may be NULL and are then left unset, unlike
                // OrderGuid, which is cast with no NULL check.
                if (dr["TafsilGuid"] != DBNull.Value)
                    sur.TafsilGuid = (Guid)dr["TafsilGuid"];
                if (dr["CashierGuid"] != DBNull.Value)
                    sur.CashierGuid = (Guid)dr["CashierGuid"];
                // The expiry is one year after the moment of transfer and is not taken from any
                // source column.
                sur.ExpirationDate = DateTime.Now.AddYears(1);
                // Score must be a float column, because it is unboxed as double and then
                // converted; for example 12.5 becomes 12.5m, and a value outside decimal's range
                // throws OverflowException.
                sur.Score = (decimal)((double)dr["Score"]);
                sur.OrderGuid = (Guid)dr["OrderGuid"];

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
