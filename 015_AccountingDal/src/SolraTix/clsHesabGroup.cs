/*
 * Transfers account groups from the active rows of a source SQL Server HesabGroup table into the
 * accounting store. list_Server_GroupHesabAsync reads the rows and builds each one with LoadData.
 * LoadData calls FillGuidDeafault, which gives known group codes fixed Guids and type Guids from
 * ParentDefaults. SaveOnAccountingV5 maps the groups with HesabGroupMapper, then waits for the
 * account-type step's task on the shared aggregator before saving, so groups are stored only after
 * that step has finished. The finally block records the outcome in sett.HesabGroup and completes
 * the aggregator's HesabGroup task.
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
    public class clsHesabGroup
    {
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EnSystem system, string connectionString, TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using (new JaegerMonitor(
                    "SaveOnAccountingV5",
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\clsHesabGroup.cs",
                    60000))
                {
                    #region check if not need

                    // The flag is set by the finally block after an error-free run, so a completed
                    // step returns at once with an empty result and completes its task with true.
                    if (sett.HesabGroup)
                    {
                        transferwaiter.HesabGroup.TaskStatus.TrySetResult(!ret.HasError);
                        transferwaiter.ReturnedResult.AddReturnedValue(ret);

                        return ret;
                    }

                    #endregion

                    #region Convert

                    transferwaiter.AddAccountInformation("شروع عملیات دریافت گروه حساب ها");

                    // Only the connection string is passed by name, leaving the token at its
                    // default, so this read cannot be cancelled from here.
                    var lstWebGroupHesab = await list_Server_GroupHesabAsync(DateTime.Now.AddYears(-20), connectionString: connectionString);
                    var lstGroupHesabBusiness = await HesabGroupMapper.Instance.MapListAsync(contextGuid,lstWebGroupHesab);

                    #endregion


                    transferwaiter.AddAccountInformation("درحال انتظار گروه حساب ها برای نوع حساب ها");
                    // This only continues once the HesabType step completes its task, which
                    // clsHesabType does in its finally block whether it succeeds, fails or skips.
                    // Only completion is awaited; the true or false result is not examined here.
                    await transferwaiter.HesabType.TaskStatus.Task;
                    transferwaiter.AddAccountInformation("شروع عملیات انتقال گروه حساب ها");

                    ret.AddReturnedValue(await HesabGroupBusiness.SaveRangeAsync(system, default(CancellationToken), lstGroupHesabBusiness));

                    #region return info

                    if (ret.HasError)
                    {
                        transferwaiter.AddAccountError("خطا در ذخیره سازی گروه حساب ها " + ret.GetErrorMessage());
                        return ret;
                    }
                    else
                        transferwaiter.AddAccountSuccess(string.Format("پایان عملیات انتقال گروه حساب ها با انتقال {0} گروه حساب", lstGroupHesabBusiness?.Count ?? 0));
                    #endregion
                }
            }
            catch (Exception cx)
            {
                ret.AddReturnedValue(cx);
                Log.Error(cx, "");
                transferwaiter.AddAccountError("خطا در انتقال گروه حساب ها " + cx.Message);
            }
            finally
            {
                // Setting the flag and the task here covers the skip, error and exception paths
                // alike.
                sett.HesabGroup = !ret.HasError;
                transferwaiter.HesabGroup.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }

        #region method

        /// <summary>
        /// Returns null when the table is missing or reading is cancelled. On other errors it
        /// logs the error and rethrows it. Date is used only in the error log
        /// text.
        /// </summary>
        public static async Task<List<WebHesabGroup>> list_Server_GroupHesabAsync(DateTime date = default(DateTime), CancellationToken token = default(CancellationToken), string connectionString = "")
        {
            using JaegerMonitor monitor = new JaegerMonitor(
                    "list_Server_GroupHesabAsync",
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\clsHesabGroup.cs",
                    60000);

            // Progress marker written into the error log text, showing how far the read got. For
            // example, 7 means the reader opened but no row had been started.
            int line = 0;
            List<WebHesabGroup> lstHesabGroup = new List<WebHesabGroup>();

            try
            {
                // A null or empty result from GetAllAsync means no HesabGroup table, and the
                // method returns null.
                if (!((await SqlServerTableInformation.GetAllAsync(connectionString, new[] { "HesabGroup" }))?.Any() ?? false))
                    return null;

                SqlConnection con = new SqlConnection(connectionString);
                line = 3;

                // Only rows with ST=1 are read.
                using (SqlCommand cmd = new SqlCommand("Select * From HesabGroup Where ST=1", con))
                {
                    line = 5;
                    con.Open();
                    line = 6;

                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        line = 7;
                        while (dr.Read())
                        {
                            line = 8;
                            // A cancelled token throws here, and the catch below returns null,
                            // discarding any rows already read.
                            token.ThrowIfCancellationRequested();
                            WebHesabGroup sr = LoadData(dr);
                            line = 9;
                            // LoadData returns null for a row it could not read, and that row is
                            // left out.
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
                // The marker value and the date go into the log text, and the exception is then
                // rethrown to the caller.
                PacketParser.Entities.WebErrorLog
                    .ErrorLogInstance
                    .StartLog(ex,$"Line:{line}//Date:{date}",
                    "list_Server_GroupHesabAsync",
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\clsHesabGroup.cs",
                    104);
                throw;
            }

            return lstHesabGroup;
        }

        /// <summary>
        /// A DBNull column leaves the matching field at its default. Code is parsed from the
        /// column's text with ParseToInt. Any exception, including one from FillGuidDeafault, is
        /// logged and yields null, so the caller drops the row.
        /// </summary>
        private static WebHesabGroup LoadData(SqlDataReader dr)
        {
            try
            {
                WebHesabGroup item = new WebHesabGroup();
                if (dr["Name"] != System.DBNull.Value)
                    item.Name = dr["Name"].ToString();


                if (dr["Code"] != System.DBNull.Value)
                    item.Code = PacketParser.Utilities.ParseToInt(dr["Code"].ToString());


                if (dr["ST"] != System.DBNull.Value)
                    item.Status = PacketParser.Utilities.ParseToBoolean(dr["ST"].ToString());

                item.Status = true;

                item = FillGuidDeafault(item);
                return item;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }

        }

        /// <summary>
        /// Chooses the group and type Guids from Code. Codes 11 and 12 map to the Darayi type, 21
        /// and 22 to Bedehi, 31 to Sarmaye, 61 and 71 to HesabhayeSoodoZiani, and 91 to 94 to
        /// HesabHayeEntezami. For example, Code 21 gets Guid BedehiJari and TypeGuid Bedehi.
        /// </summary>
        private static WebHesabGroup FillGuidDeafault(WebHesabGroup item)
        {
            try
            {
                switch (item.Code)
                {
                    case 11:
                        item.Guid = ParentDefaults.HesabGroupGuids.DarayiJari;
                        item.TypeGuid = ParentDefaults.HesabTypeGuids.Darayi;
                        break;
                    case 12:
                        item.Guid = ParentDefaults.HesabGroupGuids.DarayiGheyreJari;
                        item.TypeGuid = ParentDefaults.HesabTypeGuids.Darayi;
                        break;
                    case 21:
                        item.Guid = ParentDefaults.HesabGroupGuids.BedehiJari;
                        item.TypeGuid = ParentDefaults.HesabTypeGuids.Bedehi;
                        break;
                    case 22:
                        item.Guid = ParentDefaults.HesabGroupGuids.BedehiGheyreJari;
                        item.TypeGuid = ParentDefaults.HesabTypeGuids.Bedehi;
                        break;
                    case 31:
                        item.Guid = ParentDefaults.HesabGroupGuids.HoghooghSahebanSaham;
                        item.TypeGuid = ParentDefaults.HesabTypeGuids.Sarmaye;
                        break;
                    case 61:
                        item.Guid = ParentDefaults.HesabGroupGuids.Hazine;
                        item.TypeGuid = ParentDefaults.HesabTypeGuids.HesabhayeSoodoZiani;
                        break;
                    case 71:
                        item.Guid = ParentDefaults.HesabGroupGuids.Daramad;
                        item.TypeGuid = ParentDefaults.HesabTypeGuids.HesabhayeSoodoZiani;
                        break;
                    case 91:
                        item.Guid = ParentDefaults.HesabGroupGuids.HesabEntezami;
                        item.TypeGuid = ParentDefaults.HesabTypeGuids.HesabHayeEntezami;
                        break;
                    case 92:
                        item.Guid = ParentDefaults.HesabGroupGuids.TarafHesabEntezami;
                        item.TypeGuid = ParentDefaults.HesabTypeGuids.HesabHayeEntezami;
                        break;
                    case 93:
                        item.Guid = ParentDefaults.HesabGroupGuids.HesabSanati;
                        item.TypeGuid = ParentDefaults.HesabTypeGuids.HesabHayeEntezami;
                        break;
                    case 94:
                        item.Guid = ParentDefaults.HesabGroupGuids.Other;
                        item.TypeGuid = ParentDefaults.HesabTypeGuids.HesabHayeEntezami;
                        break;
                    // Any other code gets a new random Guid on every call and keeps its default
                    // TypeGuid. For example, a row with Code 41 receives a different Guid on each
                    // transfer.
                    default:
                        item.Guid = Guid.NewGuid();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return item;

        }

        #endregion
    }
}
