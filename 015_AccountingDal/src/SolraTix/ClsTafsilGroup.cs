/*
 * Copies rows of the SQL Server TafsilLevel table into the accounting system as tafsil groups, and
 * can also read one row or all rows of that table. SaveOnAccountingV5 waits on the shared
 * TransferSqquestAggregator until the Moein step finishes. It then loads the rows with
 * GetAllAsync, maps them with TafsilGroupMapper, saves them with TafsilGroupBusiness and reports
 * progress messages along the way. Whatever the outcome, it completes the aggregator's TafsilGroup
 * task so that steps waiting on it can continue, and it stores success in sett.TafsilGroup.
 * LoadData turns one reader row into a WebTafsilGroup and is used by both GetAllAsync and Get.
 */
using JallaLio.AssistanceClasses;
using EntityCache;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Settings.Accounting;
using Serilog;
using ClientHub;
using PacketParser.Entities;
using JallaLio;
using Newtonsoft.Json.Linq;

namespace SolraTix
{
    public class ClsTafsilGroup
    {
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, string connectionString, TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                using JaegerMonitor jm = new JaegerMonitor(nameof(SaveOnAccountingV5), @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\ClsTafsilGroup.cs", 60000);

                // When sett.TafsilGroup is already true the step counts as done and success is
                // signalled without reading the database. Because this return sits inside the try,
                // the finally block still runs: its TrySetResult has no effect because the task is
                // already completed, and ret is passed to ReturnedResult.AddReturnedValue a second
                // time.
                if (sett.TafsilGroup)
                {
                    transferwaiter.TafsilGroup.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret, ReturnedState.Ok, nameof(SaveOnAccountingV5), @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\ClsTafsilGroup.cs", 29);
                    return ret;
                }

                transferwaiter.AddAccountInformation("درحال انتظار گروه های تفصیلی برای ثبت حساب های معین");
                // This wait enforces the order of the steps. Only the completion of the Moein task
                // is awaited, and its bool result is not inspected. If that task is faulted or
                // cancelled, the await throws and the catch below records the error.
                await transferwaiter.Moein.TaskStatus.Task;

                transferwaiter.AddAccountInformation("شروع عملیات انتقال گروه های تفصیلی");
                // Passing default means the read cannot be cancelled. GetAllAsync can return null
                // when the table is missing, which is why the success message uses ?.Count ?? 0.
                var tafList = await GetAllAsync(default, connectionString);
                var lstTafsilLevelBusiness = await TafsilGroupMapper.Instance.MapListAsync(contextGuid, tafList);
                ret.AddReturnedValue(await TafsilGroupBusiness.SaveRangeAsync(EnSystem.Accounting, lstTafsilLevelBusiness), ReturnedState.Ok, nameof(SaveOnAccountingV5), @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\ClsTafsilGroup.cs", 37);
                // On a save error the method returns early. The finally block then records the
                // failure in sett and completes the TafsilGroup task with false.
                if (ret.HasError)
                {
                    transferwaiter.AddAccountError("خطا در ذخیره سازی گروه های تفصیلی " + ret.GetErrorMessage());
                    return ret;
                }

                transferwaiter.AddAccountSuccess(
                      $"پایان عملیات انتقال گروه های تفصیلی با انتقال {lstTafsilLevelBusiness?.Count ?? 0} گروه تفصیلی");
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex, "", nameof(SaveOnAccountingV5), @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\ClsTafsilGroup.cs", 47);
                Log.Error(ex, "");
                transferwaiter.AddAccountError("خطا در انتقال گروه های تفصیلی " + ex.Message);
            }
            finally
            {
                // Runs on every path. sett.TafsilGroup = true makes the next run skip the transfer
                // through the check above. TrySetResult completes the task only the first time it
                // is called, so waiting steps always get released exactly once.
                sett.TafsilGroup = !ret.HasError;
                transferwaiter.TafsilGroup.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret, ReturnedState.Ok, nameof(SaveOnAccountingV5), @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\ClsTafsilGroup.cs", 55);
            }
            return ret;
        }
        /// <summary>
        /// Returns null when TafsilLevel is missing or the read is cancelled, and logs and rethrows
        /// any other error.
        /// </summary>
        public static async Task<List<WebTafsilGroup>> GetAllAsync(CancellationToken token, string connectionString)
        {
            using JaegerMonitor jm = new JaegerMonitor(nameof(GetAllAsync), @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\ClsTafsilGroup.cs", 60000);

            List<WebTafsilGroup> lstTafsilLevel = new List<WebTafsilGroup>();
            try
            {
                // The table's existence is checked first, so a database without TafsilLevel
                // returns null instead of failing on the SELECT.
                var lstTable = await SqlServerTableInformation.GetAllAsync(connectionString, new[] { "TafsilLevel" });

                if (lstTable == null || !lstTable.Any())
                {
                    return null;
                }

                using SqlConnection con = new SqlConnection(connectionString);


                using (SqlCommand cmd = new SqlCommand($"Select * From TafsilLevel", con))
                {

                    await con.OpenAsync();
                    using SqlDataReader dr = await cmd.ExecuteReaderAsync();
                    while (await dr.ReadAsync())
                    {
                        // Checked once for each row. A cancellation throws
                        // OperationCanceledException, which is caught below, and the rows read so
                        // far are discarded because null is returned.
                        token.ThrowIfCancellationRequested();
                        var item = LoadData(dr);
                        // LoadData returns null for a row it could not convert, so such rows are
                        // dropped instead of stopping the whole read.
                        if (item != null)
                        {
                            lstTafsilLevel.Add(item);
                        }
                    }

                    dr.Close();
                    con.Close();
                }
            }
            catch (OperationCanceledException)
            {
                return null;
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


            return lstTafsilLevel;
        }

        /// <summary>
        /// Copies each column only when it is not DBNull, so fields of a NULL column keep their
        /// default values. Reading a column name that the table lacks throws
        /// IndexOutOfRangeException, which is caught here and turns the row into null. Status and
        /// Description are always set to fixed values, whatever the row contains.
        /// </summary>
        private static WebTafsilGroup LoadData(SqlDataReader dr)
        {
            try
            {
                var item = new WebTafsilGroup();
                if (dr["Guid"] != DBNull.Value)
                {
                    // The direct cast requires the Guid column to be a uniqueidentifier. Any other
                    // type goes to the catch, and the row is dropped.
                    item.Guid = (Guid)dr["Guid"];
                }

                if (dr["Name"] != DBNull.Value)
                {
                    item.Name = dr["Name"].ToString();
                }

                if (dr["TBL"] != DBNull.Value)
                {
                    item.Tbl = dr["TBL"].ToString();
                }

                if (dr["CodeMin"] != DBNull.Value)
                {
                    // CodeMin, CodeMax and Id are parsed from their string form, with 0 passed to
                    // Utilities as the fallback value.
                    item.CodeMin = Utilities.ParseToLong(dr["CodeMin"].ToString(), 0L);
                }

                if (dr["CodeMax"] != DBNull.Value)
                {
                    item.CodeMax = Utilities.ParseToLong(dr["CodeMax"].ToString(), 0L);
                }

                if (dr["Id"] != DBNull.Value)
                {
                    item.Id = Utilities.ParseToShort(dr["Id"].ToString(), 0);
                }

                item.Status = true;
                item.Description = "";

                return item;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return null;
            }
        }


        /// <summary>
        /// Returns the row whose ID matches, or null when no row matches or any error occurs (the
        /// error is logged). Only the first matching row is read.
        /// </summary>
        public static WebTafsilGroup Get(int id, string connectionString)
        {
            WebTafsilGroup ret = null;
            try
            {
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("Select * From TafsilLevel Where [ID]=@id", con))
                    {
                        cmd.Parameters.AddWithValue("@id", id);
                        con.Open();
                        SqlDataReader dr = cmd.ExecuteReader();
                        if (dr.Read())
                        {
                            ret = LoadData(dr);
                        }

                        dr.Close();
                        con.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }


            return ret;
        }
    }
}
