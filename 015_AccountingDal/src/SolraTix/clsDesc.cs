/*
 * Copies prepared description rows from a source SQL Server Desc table into the accounting store
 * as one step of a transfer run. SaveOnAccountingV5 reads the rows through
 * list_Server_DescriptionAsync, which turns each row into a WebDesc with LoadData. It then maps
 * them with DescMapper and saves them with DescBusiness.SaveRangeAsync. Progress and errors go to
 * the shared TransferSqquestAggregator as text messages. The finally block writes the outcome back
 * to sett.Desc and completes the aggregator's Desc task, so any step awaiting that task can
 * continue.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Mapping.BusinessMappers;
using EntityCache;
using EntityCache.Business;
using JallaLio.AssistanceClasses;

namespace SolraTix
{
    public class clsDesc
    {
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EnSystem system,TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using (new JaegerMonitor(
                    "SaveOnAccountingV5",
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\clsDesc.cs",
                    60000))
                {
                    #region check if not need

                    // A true flag is what the finally block leaves after an error-free run, so a
                    // finished step is skipped. ret is still empty here, so the task completes
                    // with true.
                    if (sett.Desc)
                    {
                        transferwaiter.Desc.TaskStatus.TrySetResult(!ret.HasError);
                        transferwaiter.ReturnedResult.AddReturnedValue(ret);

                        return ret;
                    }

                    #endregion

                    #region From SourceDataTable

                    transferwaiter.AddOtherInformation("شروع عملیات انتقال توضیحات آماده");

                    // Returns null when the Desc table is absent; a failed read throws, so it is
                    // reported as an error and the step runs again next time.
                    var lstWebDesc = await list_Server_DescriptionAsync(default(CancellationToken), contextGuid);
                    // The mapper receives the list as read, including null when the Desc table is
                    // absent.
                    var lstDescBusiness = await DescMapper.Instance.MapListAsync(contextGuid,lstWebDesc);

                    ret.AddReturnedValue(await DescBusiness.SaveRangeAsync(system, lstDescBusiness, false));

                    #endregion

                    #region return info

                    // Returning here still passes through the finally block, which records the
                    // failure in sett.Desc and the Desc task.
                    if (ret.HasError)
                    {
                        transferwaiter.AddOtherError("خطا در ذخیره سازی توضیحات آماده " + ret.GetErrorMessage());
                        return ret;
                    }
                    else
                        transferwaiter.AddOtherSuccess(string.Format("پایان انتقال توضیحات آماده با انتقال {0} رکورد", lstDescBusiness.Count));

                    #endregion
                }
            }
            catch (Exception cx)
            {
                // The exception is added to ret, whose HasError the finally block reads to set the
                // flag and the task result.
                ret.AddReturnedValue(cx);
                Log.Error(cx, "");
                transferwaiter.AddOtherError("خطا در انتقال توضیحات آماده " + cx.Message);
            }
            finally
            {
                // Only an error-free pass sets the flag to true, so a failed step is not skipped
                // next time.
                sett.Desc = !ret.HasError;
                transferwaiter.Desc.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }

        #region method

        public static async Task<List<WebDesc>> list_Server_DescriptionAsync(CancellationToken token, string contextGuid)
        {
            try
            {
                // The table check uses the same connection string as the read, resolved from
                // contextGuid. A null or empty result from GetAllAsync means no Desc table, and
                // the method returns null.
                if (!((await SqlServerTableInformation.GetAllAsync(PacketParser.Extensions.GetSqlConnectionString(contextGuid), new[] { "Desc" }))?.Any() ?? false))
                    return null;

                List<WebDesc> lstShomareHesab = new List<WebDesc>();
                SqlConnection con =
                new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(contextGuid));
                SqlCommand cmd = new SqlCommand("Select * From [Desc]", con);
                con.Open();
                var dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Cancellation ends the loop and returns the rows read so far, rather than
                    // throwing.
                    if (token.IsCancellationRequested)
                        break;

                    lstShomareHesab.Add(LoadData(dr));
                }

                dr.Close();
                con.Close();
                return lstShomareHesab;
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
                // Any other failure is logged and rethrown, so the caller can tell a failed read
                // from an empty table.
                throw;
            }
        }

        /// <summary>
        /// Only Description and Section come from the row. Every other field gets a fixed default,
        /// a fresh Guid and the current time. If a read or the Section cast fails, the error is
        /// logged and the partly filled item is still returned and added.
        /// </summary>
        private static WebDesc LoadData(SqlDataReader dr)
        {
            WebDesc item = new WebDesc();
            try
            {
                item.Description = dr["Description"].ToString();

                item.Status = true;
                item.Guid = Guid.NewGuid();
                item.Modified = DateTime.Now;
                item.HostRefrenced = "";
                item.Source = "";
                item.DeliveryDate = null;
                item.DeliveryShortMessage = "";
                item.DeliveryMessage = "";
                item.DeliveryId = 0;
                item.Destination = "";
                item.DestinationType = TicketTargetEnum.Unknown;
                item.Section = (DescSection)dr["Section"];
                item.ServerStatus = ServerStatusForClient.Unknown;
                item.SourceType = TicketTargetEnum.Unknown;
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
