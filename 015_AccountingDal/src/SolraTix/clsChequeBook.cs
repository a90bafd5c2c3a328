/*
 * Copies cheque books from the DASTECHECK table of the accounting database into the entity layer,
 * as one step of a transfer run coordinated by a TransferSqquestAggregator. SaveOnAccountingV5
 * skips the work when the DasteCheck setting is already true. Otherwise it waits for the Tafsil
 * step's task, reads every row through list_Server_ChequeBooksAsync, maps the rows with
 * ChequeBookMapper and saves the mapped items one at a time. LoadData turns each row into a
 * WebChequeBook, filling only the serial number, the issued flag and the bank GUID. Whatever the
 * outcome, the finally block completes the DasteCheck task and adds the result to the aggregator,
 * so anything awaiting that task can continue.
 */
using JallaLio.AssistanceClasses;
using ClientHub;
using EntityCache;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Mapping.BusinessMappers.Accounting.Cheque;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SolraTix
{
    /// <summary>
    /// کلاس انتقال دسته چک
    /// </summary>
    public class clsChequeBook
    {
        /// <summary>
        /// انتقال دسته چک ها
        /// </summary>
        /// <returns></returns>
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, string connectionString, TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // A true DasteCheck setting marks the step as done, so the task is completed and
                // the untouched result is returned without reading any rows.
                if (sett.DasteCheck)
                {
                    transferwaiter.DasteCheck.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret);
                    return ret;
                }
                transferwaiter.AddOtherInformation("درحال انتظار دسته چک برای حساب های تفصیلی");
                // The step does not start until the Tafsil task completes; if that task never
                // completes, this method never gets past this line.
                await transferwaiter.Tafsil.TaskStatus.Task;

                using (var jaegerMonitor = new JaegerMonitor("SaveOnAccountingV5"))
                {
                    transferwaiter.AddOtherInformation("شروع عملیات انتقال دسته چک ها");

                    // The default token cannot be cancelled, so the whole table is read; a missing
                    // table gives null instead of a list.
                    var lst = await list_Server_ChequeBooksAsync(default, connectionString);
                    var respond = await ChequeBookMapper.Instance.MapListAsync(contextGuid, lst);
                    // A null or empty mapping result skips the save loop entirely.
                    if (respond?.Any() == true)
                    {
                        foreach (var item in respond)
                        {
                            // Items are saved one after another and each result is merged into
                            // ret, so one failed save marks the step as failed while the remaining
                            // items are still attempted.
                            ret.AddReturnedValue(await item.SaveAsync());
                        }
                    }

                    if (ret.HasError)
                    {
                        transferwaiter.AddOtherError("خطا در ذخیره سازی دسته چک " + ret.GetErrorMessage());
                    }
                    else
                    {
                        transferwaiter.AddOtherSuccess($"پایان انتقال دسته چک ها با انتقال {respond.Count()} دسته چک");
                    }
                }

            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
                transferwaiter.AddOtherError("خطا در انتقال دسته چک ها " + ex.Message);
            }
            finally
            {
                // The setting becomes true only after a run without errors, and that is what lets
                // the check at the top skip the step on a later run.
                sett.DasteCheck = !ret.HasError;
                transferwaiter.DasteCheck.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }

        /// <summary>
        /// واکشی دسته چک
        /// </summary>
        /// <returns></returns>
        public static async Task<List<WebChequeBook>> list_Server_ChequeBooksAsync(CancellationToken token, string connectionString)
        {
            try
            {
                // The table's existence is checked first; a missing DASTECHECK table returns null,
                // not an empty list.
                var lstTableInfo = await SqlServerTableInformation.GetAllAsync(connectionString!, ["DASTECHECK"]);
                if (lstTableInfo?.Any() != true)
                {
                    return null;
                }

                List<WebChequeBook> lstDasteChekk = [];
                using (SqlConnection con = new(connectionString))
                {
                    using SqlCommand cmd = new("Select * From DASTECHECK", con);
                    con.Open();
                    using SqlDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // Cancellation stops the read early and returns the rows gathered so far
                        // instead of throwing.
                        if (token.IsCancellationRequested)
                        {
                            break;
                        }
                        else
                        {
                            lstDasteChekk.Add(LoadData(dr));
                        }
                    }
                    dr.Close();
                    con.Close();

                    return lstDasteChekk;
                }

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
                Log.Error(ex, "");
                // Any other failure is logged and passed on, so callers can tell a read error
                // from a table with no rows.
                throw;
            }

        }

        /// <summary>
        /// Each of the three columns is left at its default when it is DBNull. A failed cast is
        /// logged and the partly filled object is still returned; the GUID, time and status
        /// assignments come after the reads, so in that case they stay unset.
        /// </summary>
        private static WebChequeBook LoadData(SqlDataReader dr)
        {
            WebChequeBook chequebook = new ();

            try
            {
                if (dr["NUMBER"] != DBNull.Value)
                {
                    chequebook.SerialNumber = dr["NUMBER"].ToString();
                }
                if (dr["SADERSHODE"] != DBNull.Value)
                {
                    chequebook.IsSaderShode = (bool)dr["SADERSHODE"];
                }
                if (dr["BankTafsilGuid"] != DBNull.Value)
                {
                    chequebook.BankGuid = (Guid)dr["BankTafsilGuid"];
                }

                // Each call creates a new GUID, so reading the same row twice gives two different
                // identities.
                chequebook.Guid = Guid.NewGuid();
                chequebook.Modified = DateTime.Now;
                chequebook.Status = true;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return chequebook;
        }

    }
}
