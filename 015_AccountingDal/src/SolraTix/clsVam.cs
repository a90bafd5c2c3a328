/*
 * Copies active loan rows from a source SQL Server Vam table into the accounting store as one step
 * of a larger transfer. SaveOnAccountingV5 waits for the detail-account step to finish, then reads
 * rows through list_Server_VamAsync, which builds each loan with LoadDataAsync. It maps and saves
 * the loans and reports progress and errors to the shared transfer aggregator. The
 * TransferSettings flag Vam marks the step done and is set from the outcome, so a later run skips
 * a step that succeeded.
 */
using JallaLio.AssistanceClasses;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting.Aghsat;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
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
    public class clsVam
    {
        //وام ها
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EnSystem system, string connectionString, EntityCache.TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            // Shared result for every path; the finally block records it on the aggregator and
            // signals the Vam task, and it runs after the early return below as well.
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A step already marked done is skipped, and the empty result signals success at
                // once.
                if (sett.Vam)
                {
                    transferwaiter.Vam.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret);
                    return ret;
                }

                transferwaiter.AddOtherInformation("درحال انتظار وام برای حسا های تفصیلی");
                // Loans reference detail accounts, so this waits until the detail-account step
                // signals; that step's true or false result is not checked.
                await transferwaiter.Tafsil.TaskStatus.Task;
                using (new JaegerMonitor("SaveOnAccountingV5"))
                {
                    transferwaiter.AddOtherInformation("شروع عملیات انتقال وام ها");
                    // The default token is never cancelled, so the whole table is read; a null
                    // list (no Vam columns) is passed to the mapper as it is.
                    var webVams = await list_Server_VamAsync(contextGuid, system, default, connectionString);
                    var vamsn = await VamMapper.Instance.MapListAsync(contextGuid, webVams);
                    ret.AddReturnedValue(await VamBusiness.SaveRangeAsync(vamsn, false, default, 10, ""));
                    // On a save error the step returns early, and the finally block sets sett.Vam
                    // to false so the next run tries again.
                    if (ret.HasError)
                    {
                        transferwaiter.AddOtherError($"خطا در ذخیره سازی وام ها {ret.GetErrorMessage()}");
                        return ret;
                    }
                    transferwaiter.AddOtherSuccess($"پایان انتقال وام ها با انتقال {vamsn?.Count ?? 0} وام");

                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
                transferwaiter.AddOtherError($"خطا در انتقال وام ها {ex.Message}");
            }
            finally
            {
                // Runs on every path. sett.Vam becomes true only after an error-free run, and
                // TrySetResult ignores a second signal, so anything awaiting the Vam step is
                // released once.
                sett.Vam = !ret.HasError;
                transferwaiter.Vam.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }

        /// <summary>
        /// Returns null when the Vam table has no columns or the thread is aborted, and rethrows
        /// any other error.
        /// </summary>
        public static async Task<List<WebVam>> list_Server_VamAsync(string contextGuid, EnSystem system, CancellationToken token, string connectionString)
        {
            try
            {
                // Column metadata for the Vam table; if no columns are found, the method returns
                // null instead of an empty list.
                var columns = await SqlServerTableInformation.GetAllAsync(connectionString, new[] { "Vam" });
                if(columns == null ||!columns.Any()) return null;
                var lst = new List<WebVam>();
                var con = new SqlConnection(connectionString);
                // Only rows with ST=1 are read, so every loan built from them has Status true.
                var cmd5 = new SqlCommand("Select * From Vam Where ST=1", con);
                con.Open();
                var dr = cmd5.ExecuteReader();
                while (dr.Read())
                {
                    // Cancellation stops the reading and returns the rows loaded so far instead of
                    // throwing.
                    if (token.IsCancellationRequested)
                        break;

                    // Rows are built one at a time while the reader stays open; each build can
                    // call ClsPardakht.IdToGuid and TafsilBusiness before the next row is read.
                    lst.Add(await LoadDataAsync(contextGuid, system, dr, connectionString));

                }
                dr.Close();
                con.Close();
                return lst;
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
                throw;
            }

        }

        /// <summary>
        /// Builds one loan from the current reader row; any read error is logged and rethrown.
        /// </summary>
        private static async Task<WebVam> LoadDataAsync(string contextGuid, EnSystem system, SqlDataReader dr, string connectionString)
        {
            var res = new WebVam();
            try
            {
                res.Description = dr["Description"].ToString();
                var getStatus = (short)dr["ST"];
                res.Status = getStatus != 0;
                // A new guid is made on each read, so the same source row gets a different guid
                // every time the transfer runs.
                res.Guid = Guid.NewGuid();
                res.Id2 = (int)dr["ID2"];
                res.DateM = (DateTime)dr["DateM"];
                var pardakhtGuid = 0;
                // A DBNull value prints as an empty string, so a null PardakhtID passes 0 to
                // ClsPardakht.IdToGuid.
                var val = dr["PardakhtID"];
                if (!string.IsNullOrEmpty(val.ToString()))
                    pardakhtGuid = (int)val;
                res.PardakhtGuid = ClsPardakht.IdToGuid(pardakhtGuid, connectionString);
                if (dr["VamGirandeGuid"] != DBNull.Value)
                    res.VamTafsilGuid = (Guid)dr["VamGirandeGuid"];
                if (dr["SepordeGuid"] != DBNull.Value)
                    res.SepordeTafsilGuid = (Guid)dr["SepordeGuid"];
                res.Sum = (decimal)dr["Sum"];
                // Zarib is read through its text form with Utilities.ParseToDecimal and then
                // narrowed to float, which can drop decimal digits.
                res.Zarib = (float)Utilities.ParseToDecimal(dr["Zarib"].ToString());
                res.Date1 = (DateTime)dr["Date1"];
                res.Date2 = (DateTime)dr["Date2"];
                if (dr["Zamen1Guid"] != DBNull.Value)
                    res.ZamenGuid1 = (Guid)dr["Zamen1Guid"];
                if (dr["Zamen2Guid"] != DBNull.Value)
                    res.ZamenGuid2 = (Guid)dr["Zamen2Guid"];
                if (dr["Zamen3Guid"] != DBNull.Value)
                    res.ZamenGuid3 = (Guid)dr["Zamen3Guid"];
                if (dr["Zamen4Guid"] != DBNull.Value)
                    res.ZamenGuid4 = (Guid)dr["Zamen4Guid"];
                // Local time of the read, not a column value.
                res.Modified = DateTime.Now;
                // When a linked detail account has no group, or the group gives no reception
                // ledger guid, the default ledger CLSMoein9 is used. A row with no account (a null
                // guid column) gets no ledger either.
                if (res.SepordeMoeinGuid == Guid.Empty && res.SepordeTafsilGuid != Guid.Empty)
                {
                    var g = await (await TafsilBusiness.GetAsync(contextGuid, system, res.SepordeTafsilGuid)).GetTafsilGroupAsync();
                    res.SepordeMoeinGuid = g?.MoeinReceptionGuid ?? PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein9;
                }
                if (res.VamMoeinGuid == Guid.Empty && res.VamTafsilGuid != Guid.Empty)
                {
                    var g = await (await TafsilBusiness.GetAsync(contextGuid, system, res.VamTafsilGuid)).GetTafsilGroupAsync();
                    res.VamMoeinGuid = g?.MoeinReceptionGuid ?? PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein9;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return res;
        }

    }
}
