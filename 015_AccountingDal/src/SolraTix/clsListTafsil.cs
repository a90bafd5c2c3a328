/*
 * Copies customer selection lists from the ListCustomer table of a source SQL Server database into
 * the accounting store, each list with its detail rows. SaveOnAccountingV5 is one step of a larger
 * transfer. It waits for the user and detail-account steps, reads the lists through
 * list_Server_DataAsync, maps and saves them, and then records the outcome in sett and signals its
 * own task on transferwaiter. For each row, LoadData builds one list, pulls that list's detail
 * rows from clsListTafsilDetails and resolves the owning user's Guid.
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
    public class clsListTafsil
    {

        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, string connectionString, TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // A true flag means an earlier run already finished this step, so the step only
                // signals success and returns, and steps waiting on it can go on.
                if (sett.TafsilList)
                {
                    transferwaiter.TafsilList.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret);
                    return ret;
                }
                transferwaiter.AddAccountInformation("درحال انتظار مشتریان انتخابی برای کاربران و حساب های تفصیلی");
                // Both prerequisite tasks are awaited only for completion and their true or false
                // result is not checked, so this step also runs after a failed user or
                // detail-account step.
                await Task.WhenAll(transferwaiter.User.TaskStatus.Task, transferwaiter.Tafsil.TaskStatus.Task);
                using (new JaegerMonitor())
                {
                    transferwaiter.AddAccountInformation($"شروع عملیات انتقال مشتریان انتخابی");
                    var d = await list_Server_DataAsync(new CancellationToken(), connectionString);
                    var decBusiness =
                        await TafsilSelectedMapper.Instance.MapListAsync(contextGuid, d);
                    ret.AddReturnedValue(await TafsilSelectedBusiness.SaveRangeAsync(decBusiness));
                    if (ret.HasError)
                    {
                        transferwaiter.AddAccountError($"خطا در ذخیره سازی مشتریان انتخابی {ret.GetErrorMessage()}");
                        // The finally block still runs after this return, leaving the flag false
                        // and signalling false.
                        return ret;
                    }
                    else
                        transferwaiter.AddAccountSuccess($"پایان عملیات انتقال مشتریان انتخابی با انتقال {decBusiness?.Count ?? 0} لیست");
                }
            }
            catch (Exception e)
            {
                ret.AddReturnedValue(e);
                Log.Error(e, "");
                transferwaiter.AddAccountError($"خطا در انتقال لیست مشتریان انتخابی {e.Message}");
            }
            finally
            {
                // The flag acts as a resume marker: it is true only when this run had no error, so
                // a failed step runs again next time. TrySetResult releases the steps waiting on
                // this one and has no effect if the task is already set.
                sett.TafsilList = !ret.HasError;
                transferwaiter.TafsilList.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }
        public static async Task<List<WebTafsilSelected>> list_Server_DataAsync(CancellationToken token, string connectionString)
        {
            try
            {

                // Returns null when the ListCustomer table is not found in the source database.
                var lSurveys = await SqlServerTableInformation.GetAllAsync(connectionString, new[] { "ListCustomer" });
                if (lSurveys == null || !lSurveys.Any()) return null;
                List<WebTafsilSelected> lists = new List<WebTafsilSelected>();

                using var conn = new System.Data.SqlClient.SqlConnection(connectionString);
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("Select * From ListCustomer", conn);
                conn.Open();
                System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();
                // A 1-based row number used only for the default title, e.g. the third row read
                // with no Title gets the suffix _3.
                short cnt = 1;
                while (dr.Read())
                {
                    // The callers here pass a default token, which is never cancelled, so this
                    // check does not end the loop early for them.
                    if (token.IsCancellationRequested) break;
                    lists.Add(LoadData(dr, connectionString, cnt));
                    cnt++;
                }
                dr.Close();
                conn.Close();
                // Lists with no detail rows are dropped.
                return lists?.Where(q => q.DetList != null && q.DetList.Count > 0).ToList();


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
                // Other read errors are logged and passed on, so the step reports an error and
                // is not marked as done.
                throw;
            }
        }

        /// <summary>
        /// The source row's ID is used only to fetch the detail rows, while the list itself gets a
        /// fresh Guid on every run, so transferring the same row twice gives two different
        /// identities.
        /// </summary>
        private static WebTafsilSelected LoadData(System.Data.SqlClient.SqlDataReader dr, string connectionString, short index)
        {
            WebTafsilSelected sur = new WebTafsilSelected();
            try
            {
                if (dr["Description"] != DBNull.Value)
                    sur.Description = dr["Description"].ToString();
                sur.Status = true;
                sur.Guid = Guid.NewGuid();
                if (dr["Code"] != DBNull.Value)
                    sur.Code = dr["Code"].ToString();
                if (dr["Title"] != DBNull.Value)
                    sur.Title = dr["Title"].ToString();
                if (string.IsNullOrEmpty(sur.Title))
                    sur.Title = $"لیست انتخابی_{index}";
                if (dr["Type"] != DBNull.Value)
                    sur.Type = (short?)dr["Type"];
                sur.Modified = DateTime.Now;

                // Detail rows are linked to the Guid created above, so this call must come after
                // sur.Guid is set.
                sur.DetList = clsListTafsilDetails.list_Server_Data(new CancellationToken(), connectionString, sur.Guid, (int)dr["ID"]);
                // UID must be a non-null smallint for this cast. If GetGuid returns Guid.Empty,
                // the list falls back to the Guid from GetTopGuid.
                sur.UGuid = clsUserACC.GetGuid((short)dr["UID"], connectionString);
                if (sur.UGuid == Guid.Empty)
                    sur.UGuid = clsUserACC.GetTopGuid(connectionString);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return sur;
        }




    }
    public class clsListTafsilDetails
    {
        /// <summary>
        /// Reads the detail rows of one source list (ListID = id) and links each one to masterGuid.
        /// The inner join drops detail rows whose HTreeId has no HesabTree row, and each row's
        /// detail account is identified by the joined HesabTree Guid.
        /// </summary>
        public static List<WebTafsilSelectedDetList> list_Server_Data(CancellationToken token, string connectionString, Guid masterGuid, int id)
        {
            try
            {

                List<WebTafsilSelectedDetList> lists = new List<WebTafsilSelectedDetList>();

                using var conn = new System.Data.SqlClient.SqlConnection(connectionString);
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("Select ListCustomer_Details.*,HesabTree.Guid as TafsilGuid From ListCustomer_Details  inner join hesabTree on HesabTree.Id=ListCustomer_Details.HTreeId where ListID=@id", conn);
                cmd.Parameters.AddWithValue("id", id);
                conn.Open();
                using System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    if (token.IsCancellationRequested) break;
                    lists.Add(LoadData(dr, masterGuid));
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
                // Returns null here; other errors are rethrown.
                return null;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        /// <summary>
        /// Errors are logged here and not rethrown, so the row is still returned with the fields
        /// that were set before the failure.
        /// </summary>
        private static WebTafsilSelectedDetList LoadData(System.Data.SqlClient.SqlDataReader dr, Guid masterGuid)
        {
            WebTafsilSelectedDetList sur = new WebTafsilSelectedDetList();
            try
            {

                // A NULL Description becomes an empty string, because DBNull.ToString returns an
                // empty string.
                sur.Description = dr["Description"].ToString();
                sur.Status = true;
                sur.Guid = Guid.NewGuid();
                sur.HGuid = (Guid)dr["TafsilGuid"];
                sur.Modified = DateTime.Now;
                sur.MasterGuid = masterGuid;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            return sur;
        }
    }
}
