/*
 * Copies CheckedTBL rows from the source database into CheckedSaveBusiness records.
 * SaveOnAccountingV5 reads the rows with list_Server_CheckedSaveAsync, maps them with
 * CheckedSaveMapper, saves them as one range and reports the count. Its finally block writes the
 * result to sett.CheckedSave and completes transferwaiter.CheckedSave.TaskStatus on every exit
 * path. That includes the early return taken when the step is already marked done.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using JallaLio.AssistanceClasses;
using Extensions = PacketParser.Extensions;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache;
using System.Net.Sockets;
using EntityCache.Business;
using Serilog;
using PacketParser.EventArgs;

namespace SolraTix
{
    public class clsCheckedSave
    {
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // The whole transfer runs inside one monitoring scope, disposed when the block
                // exits, including on return or exception.
                using (new JaegerMonitor("SaveOnAccountingV5"))
                {
                    // If the step is already done, an empty, error-free result is returned and the
                    // task is completed at once.
                    if (sett.CheckedSave)
                    {
                        transferwaiter.CheckedSave.TaskStatus.TrySetResult(!ret.HasError);
                        transferwaiter.ReturnedResult.AddReturnedValue(ret);
                        return ret;
                    }

                    transferwaiter.AddOtherInformation("شروع عملیات انتقال CheckedSave ها");
                    // Passing the default token means the read is never cancelled.
                    List<WebCheckedSave> lstCheckedSave = await list_Server_CheckedSaveAsync(default, contextGuid);
                    List<CheckedSaveBusiness> decBusiness = await CheckedSaveMapper.Instance.MapListAsync(contextGuid, lstCheckedSave);

                    ret.AddReturnedValue(await CheckedSaveBusiness.SaveRangeAsync(contextGuid, decBusiness));
                    if (ret.HasError)
                    {
                        transferwaiter.AddOtherError("خطا در ذخیره سازی CheckedSave " + ret.GetErrorMessage());
                        return ret;
                    }

                    // Reports how many mapped records were saved.
                    transferwaiter.AddOtherSuccess(string.Format("پایان انتقال CheckedSave با انتقال {0}  داده", decBusiness.Count));
                }

            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
                transferwaiter.AddOtherError("خطا در انتقال CheckedSave " + ex.Message);
            }
            finally
            {
                // The flag is true only when no error was collected, so a failed run is attempted
                // again next time.
                sett.CheckedSave = !ret.HasError;
                transferwaiter.CheckedSave.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }

            return ret;
        }

        #region SQL Server

        /// <summary>
        /// Returns null when the table is absent or the thread is aborted, and rethrows
        /// other errors. A requested cancellation stops the loop and returns the rows read so far
        /// instead of throwing.
        /// </summary>
        public static async Task<List<WebCheckedSave>> list_Server_CheckedSaveAsync(System.Threading.CancellationToken token, string contextGuid)
        {
            try
            {
                var tables = await SqlServerTableInformation.GetAllAsync(Extensions.GetSqlConnectionString(contextGuid), new[] { "CheckedTBL" });
                if (!(tables?.Any() ?? false))
                    return null;

                List<WebCheckedSave> lst = new List<WebCheckedSave>();

                using (SqlConnection cn = new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
                {
                    using (SqlCommand cmd = new SqlCommand("Select * From CheckedTBL", cn))
                    {
                        // The connection and reader here are synchronous, so the returned task
                        // does its reading on the calling thread.
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // Checked before each row, so cancellation gives a partial list
                                // and no exception.
                                if (token.IsCancellationRequested)
                                    break;

                                lst.Add(LoadData(dr));
                            }
                            dr.Close();
                            cn.Close();

                            return lst;
                        }
                    }
                }
            }
            catch(System.OperationCanceledException)
            {
                // A cancellation exception is passed on without being logged.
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

        #endregion

        /// <summary>
        /// Each record gets a fresh Guid; the source GUID column goes to DetailGuid instead. NULL
        /// columns leave defaults. A failed cast is logged, and the partly filled object is still
        /// returned.
        /// </summary>
        static WebCheckedSave LoadData(SqlDataReader dr)
        {
            var result = new WebCheckedSave();
            try
            {
                result.Guid = Guid.NewGuid();
                result.Status = true;
                if (dr["DateM"] != DBNull.Value)
                    result.DateM = (System.DateTime)dr["DateM"];
                result.Modified = DateTime.Now;
                if (dr["EntityGuid"] != DBNull.Value)
                    result.EntityGuid = (Guid)dr["EntityGuid"];
                if (dr["ReportType"] != DBNull.Value)
                    result.ReportType = (checkedTablReportType)dr["ReportType"];
                if (dr["GUID"] != DBNull.Value)
                    result.DetailGuid = (Guid)dr["GUID"];
                if (dr["ISDebit"] != DBNull.Value)
                    result.IsDebit = ((bool)dr["ISDebit"]);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return result;
        }
    }
}
