/*
 * Copies the links between Moein accounts and detail (tafsil) groups from the desktop database
 * table HesabMoeinTafsil into the accounting store. SaveOnAccountingV5 first waits for the
 * detail-group and Moein transfers to signal completion. It then reads every row, turns each into
 * a relation carrying the two resolved GUIDs, maps and saves the list, and reports its outcome
 * through the shared aggregator. A flag in the transfer settings records success, so a later run
 * that finds it set skips the work.
 */
using EntityCache;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SolraTix;
using PacketParser.Entities;
using JallaLio.AssistanceClasses;

namespace SolraTix
{
    public class clsMoeinTafsilGroup
    {
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, string connectionString,TransferSqquestAggregator transferwaiter, PacketParser.Settings.Accounting.TransferSettings sett)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // When an earlier run already succeeded, the step is reported as done at once so
                // that anything waiting on this relation task is released.
                if (sett.MoeinTafsliGroupRelation)
                {
                    transferwaiter.MoeinTafsliGroupRelation.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret);
                    return ret;
                }

                transferwaiter.AddAccountInformation("درحال انتظار رابطه معین و گروه تفصیلی برای حساب های معین و گروه های تفصیلی");

                // Both prerequisite tasks must complete before reading starts; if either never
                // completes, this step waits forever.
                await Task.WhenAll(
                    transferwaiter.TafsilGroup.TaskStatus.Task, 
                    transferwaiter.Moein.TaskStatus.Task
                );

                using (new JaegerMonitor())
                {
                    transferwaiter.AddAccountInformation("شروع عملیات انتقال رابطه معین و گروه تفصیلی");

                    //حساب
                    var moeinDesktop = await list_Server_Moein_TafsliLevelsAsync(default(CancellationToken), connectionString);

                    var slp = await MoeinTafsilGroupRelationMapper.Instance.MapListAsync(contextGuid, moeinDesktop);

                    // Save progress is reported through the relation task's percentage callback.
                    ret.AddReturnedValue(await MoeinTafsilGroupRelationsBusiness.SaveRangeAsync(slp, percentCompleted: transferwaiter.MoeinTafsliGroupRelation.PercentageAction));

                    // The early return still passes through finally, so the failure is stored in
                    // the settings flag and the waiting task is completed with false.
                    if (ret.HasError)
                    {
                        transferwaiter.AddAccountError("خطا در ذخیره سازی رابطه معین و گروه تفصیلی " + ret.GetErrorMessage());
                        return ret;
                    }

                    // If slp is null, the count in the message falls back to 0.
                    transferwaiter.AddAccountSuccess($"پایان عملیات انتقال رابطه معین و گروه های تفصیلی با انتقال {slp?.Count ?? 0} رابطه");
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Serilog.Log.Error(ex, "");
                transferwaiter.AddAccountError("خطا در انتقال رابطه معین و گروه تفصیلی " + ex.Message);
            }
            finally
            {
                // The finally block runs on success, on failure and on the early return alike. It
                // keeps the settings flag and the task result in step with the outcome, so a
                // failed run is tried again next time.
                sett.MoeinTafsliGroupRelation = !ret.HasError;
                transferwaiter.MoeinTafsliGroupRelation.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }

        public static async Task<List<WebMoeinTafsilGroupRelation>> list_Server_Moein_TafsliLevelsAsync(CancellationToken token, string connectionString)
        {
            try
            {
                // If the HesabMoeinTafsil table is absent or no entry is found for it, the method
                // returns null instead of a list.
                var databases = await SqlServerTableInformation.GetAllAsync(connectionString, "HesabMoeinTafsil");
                if (databases is null || !databases.Any())
                    return null;

                List<WebMoeinTafsilGroupRelation> lst = new List<WebMoeinTafsilGroupRelation>();
                SqlConnection con = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand("Select * From " + "HesabMoeinTafsil", con);
                con.Open();
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // On cancellation, reading stops and the rows collected so far are returned.
                    if (token.IsCancellationRequested)
                        break;

                    // Each row is resolved in turn while the reader stays open. Every call
                    // performs its own lookups against the same connection string.
                    lst.Add(await LoadDataAsync(dr,connectionString));
                }
                dr.Close();
                con.Close();
                return lst;
            }
            catch(System.OperationCanceledException)
            {
                throw;
            }
            catch (System.Threading.ThreadAbortException)
            {
                // A thread abort is swallowed and reported as null, like a missing table.
                return null;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Any other read error is logged and rethrown so the caller records the failure.
                throw;
            }
        }

        /// <summary>
        /// Builds one relation from the reader's current row. If a lookup throws, the error is
        /// logged and the object is returned with whatever fields were set before the failure.
        /// </summary>
        private static async Task<WebMoeinTafsilGroupRelation> LoadDataAsync(SqlDataReader dr,string connectionString)
        {
            var res = new WebMoeinTafsilGroupRelation();
            try
            {
                //گروه تفصیلی
                var tafsilGrp = ClsTafsilGroup.Get((int)dr["TafsilLevelId"], connectionString);
                // When no detail group matches the row's TafsilLevelId, TafsilGroupGuid keeps its
                // default value.
                if (tafsilGrp != null)
                    res.TafsilGroupGuid = tafsilGrp.Guid;

                //حساب معین
                var moeinTree = new HesabTreeHelper((int)dr["MoeinID"], connectionString);
                if (moeinTree != null)
                    res.MoeinGuid = moeinTree.Guid;

                //رابطه را می سازیم سطح حساب و گرو های تفصیلی
                res.Level = EnMoeinTafsilRelationLevel.One;
            }
            catch(Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return res;
        }
    }
}
