/*
 * Transfers account types from a source SQL Server HesabType table into the accounting store.
 * SaveOnAccountingV5 reads the rows through list_Server_HesabTypesAsync, where LoadData builds
 * each item. It then maps them with HesabTypeMapper and saves them in one call to
 * HesabTypeBusiness.SaveRangeAsync. Its finally block completes the aggregator's HesabType task,
 * which the account-group step awaits before saving. This step therefore has to run, or skip, for
 * the group step to finish.
 */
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
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache;
using EntityCache.Business.Accounting;
using JallaLio.AssistanceClasses;

namespace SolraTix
{
    public class clsHesabType
    {
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, string connectionString, TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using (new JaegerMonitor(
                    "SaveOnAccountingV5",
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\clsHesabType.cs",
                    60000))
                {
                    #region check if not need

                    // True only after an earlier error-free run, because the finally block sets it
                    // that way. Here the task is completed with true, which releases the waiting
                    // group step without reading anything.
                    if (sett.HesabType)
                    {
                        transferwaiter.HesabType.TaskStatus.TrySetResult(!ret.HasError);
                        transferwaiter.ReturnedResult.AddReturnedValue(ret);
                        return ret;
                    }

                    #endregion

                    #region convert

                    transferwaiter.AddAccountInformation("شروع عملیات انتقال نوع حساب ها");

                    // Only the connection string is passed by name, so the token stays at its
                    // default and the read cannot be cancelled from here.
                    var lstWebHesabType = await list_Server_HesabTypesAsync(DateTime.Now.AddYears(-20),connectionString: connectionString);
                    var lstHesabTypeBusiness = await HesabTypeMapper.Instance.MapListAsync(contextGuid,lstWebHesabType);

                    #endregion

                    #region save once

                    // The whole mapped list is saved in one call, and its result is merged into
                    // ret.
                    ret.AddReturnedValue(await HesabTypeBusiness.SaveRangeAsync(default(CancellationToken), lstHesabTypeBusiness));

                    #endregion

                    #region return info

                    if (ret.HasError)
                    {
                        transferwaiter.AddAccountError("خطا در ذخیره سازی نوع حساب ها " + ret.GetErrorMessage());
                        return ret;
                    }
                    else
                        transferwaiter.AddAccountSuccess(string.Format("پایان عملیات انتقال نوع حساب ها با انتقال {0} نوع حساب",lstHesabTypeBusiness?.Count ?? 0));
                    #endregion
                }
            }
            catch (Exception cx)
            {
                ret.AddReturnedValue(cx);
                Log.Error(cx, "");
                transferwaiter.AddAccountError("خطا در انتقال نوع حساب ها " + cx.Message);
            }
            finally
            {
                // Completing the task here, with false on failure, still releases the group step
                // that awaits it. The flag stays false so the step is not skipped next time.
                sett.HesabType = !ret.HasError;
                transferwaiter.HesabType.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }

        #region method

        /// <summary>
        /// Returns null when the HesabType table is missing or reading is cancelled. Other
        /// errors are logged and rethrown. Date only appears in the error log text.
        /// </summary>
        public static async Task<List<WebHesabType>> list_Server_HesabTypesAsync(DateTime date, CancellationToken token = default, string connectionString = "")
        {
            using JaegerMonitor monitor = new JaegerMonitor(
                    "list_Server_HesabTypesAsync",
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\clsHesabType.cs",
                    60000);

            // Progress marker written into the error log text. For example, 6 means the connection
            // opened but the reader had not yet started.
            int line = 0;
            List<WebHesabType> lstHesabGroup = new List<WebHesabType>();

            try
            {
                // A null or empty result from GetAllAsync means no HesabType table, and the method
                // returns null.
                if (!((await SqlServerTableInformation.GetAllAsync(connectionString, new[] { "HesabType" }))?.Any() ?? false))
                    return null;

                // Here the connection sits in a using block, and the open, execute and read calls
                // are all awaited.
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    line = 3;

                    // Reads every row; there is no status filter as there is for groups.
                    using (SqlCommand cmd = new SqlCommand("Select * From HesabType", con))
                    {
                        line = 5;
                        await con.OpenAsync();
                        line = 6;

                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            line = 7;
                            while (await dr.ReadAsync())
                            {
                                line = 8;
                                // A cancelled token throws here, and the catch below returns null,
                                // discarding any rows already read.
                                token.ThrowIfCancellationRequested();
                                WebHesabType sr = LoadData(dr);
                                line = 9;
                                if (sr != null)
                                    lstHesabGroup.Add(sr);
                                line = 10;
                            }
                            line = 11;
                            dr.Close();
                            con.Close();
                            line = 12;
                        }
                    }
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
                PacketParser.Entities.WebErrorLog
                    .ErrorLogInstance
                    .StartLog(ex,$"Line:{line}//Date:{date}",
                    "list_Server_HesabTypesAsync",
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\clsHesabType.cs",
                    96);
                throw;
            }

            return lstHesabGroup;
        }

        /// <summary>
        /// Name and Guid come straight from the row, so a type keeps the Guid stored in the source.
        /// A DBNull column leaves the matching field at its default. A failed Guid cast is logged
        /// and yields null, which the caller drops.
        /// </summary>
        private static WebHesabType LoadData(SqlDataReader dr)
        {
            try
            {
                WebHesabType item = new WebHesabType();
                if (dr["Name"] != System.DBNull.Value)
                    item.Name = dr["Name"].ToString();

                if (dr["Guid"] != System.DBNull.Value)
                    item.Guid = (Guid)dr["Guid"];

                return item;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }

        }

        #endregion
    }
}
