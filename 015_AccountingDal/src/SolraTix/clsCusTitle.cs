/*
 * Reads customer titles from the CustomersTitle table and either saves them into the entity layer
 * or sends them through a buffer. SaveOnAccountingV5 checks the CusTitle setting and reads the
 * active titles modified in the last twenty years. It maps them with CusTitleMapper and saves them
 * with one SaveRangeAsync call; unlike the cheque book and group steps, it waits on no earlier
 * task. Its finally block records success in the setting, completes the CusTitle task and adds the
 * result to the aggregator. FetchAndSendAsync uses the same reader with
 * SyncInformation.CustomerTitle as the lower bound and sends the whole list as one request
 * labelled partition 1.
 */
using JallaLio.AssistanceClasses;
using ClientHub;
using Buffer = ClientHub.Buffer;
using EntityCache;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PayamakUi;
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
    /// کلاس عناوین اشخاص
    /// </summary>
    public class clsCusTitle
    {

        /// <summary>
        /// بارگذاری عناوین اشخاص از حسابداری
        /// </summary>
        /// <returns></returns>
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EnSystem system, string connectionString, TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                using (var jaegerMonitor = new JaegerMonitor("SaveOnAccountingV5"))
                {
                    // A true CusTitle setting means the titles were already transferred, so the
                    // task is completed and nothing is read.
                    if (sett.CusTitle)
                    {
                        transferwaiter.CusTitle.TaskStatus.TrySetResult(!ret.HasError);
                        transferwaiter.ReturnedResult.AddReturnedValue(ret);
                        return ret;
                    }
                    transferwaiter.AddCustomerInformation("شروع عملیات انتقال عناوین اشخاص");

                    // Only titles with ST=1 and Modified within the last twenty years are read; a
                    // missing table passes null on to the mapper.
                    var lstCusTitle = await list_Server_CustTilteAsync(DateTime.Now.AddYears(-20), default, connectionString);
                    var cusBusiness = await CusTitleMapper.Instance.MapListAsync(contextGuid, lstCusTitle);
                    ret.AddReturnedValue(await EntityCache.Business.CusTitleBusiness.SaveRangeAsync(system, cusBusiness, 10, false));
                    if (ret.HasError)
                    {
                        transferwaiter.AddCustomerError("خطا در ذخیره سازی عناوین اشخاص " + ret.GetErrorMessage());
                    }
                    else
                    {
                        // The reported count falls back to 0 when the mapped list is null.
                        transferwaiter.AddCustomerSuccess($"پایان عملیات انتقال عناوین اشخاص با انتقال {cusBusiness?.Count??0} عنوان");
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
                transferwaiter.AddCustomerError("خطا در انتقال عناوین اشخاص " + ex.Message);
            }
            finally
            {
                sett.CusTitle = !ret.HasError;
                transferwaiter.CusTitle.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }


        /// <summary>
        /// واکشی دریافت عنوان اشخاص از سرور
        /// </summary>
        /// <returns></returns>
        public static async Task<List<WebCusTitle>> list_Server_CustTilteAsync(DateTime date, CancellationToken token, string connectionString)
        {

            try
            {
                // A missing CustomersTitle table gives null, while a read error below is logged
                // and rethrown.
                var lstTableInfo = await SqlServerTableInformation.GetAllAsync(connectionString!, ["CustomersTitle"]);
                if (lstTableInfo?.Any() != true)
                {
                    return null;
                }


                List<WebCusTitle> lsttilte = new List<WebCusTitle>();
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("Select * From CustomersTitle where Modified>=@Date And ST=1", con))
                    {
                        cmd.Parameters.AddWithValue("@Date", date);

                        // The token is not passed to the async open and read calls; it is only
                        // checked between rows.
                        await con.OpenAsync();
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                // On cancellation the loop stops and the titles read so far are
                                // returned.
                                if (token.IsCancellationRequested)
                                {
                                    break;
                                }
                                else
                                {
                                    // Status is always true here because the query keeps only ST=1
                                    // rows. ID, ST and Guid are cast directly, so a null in any of
                                    // them throws, and the error is logged and rethrown.
                                    WebCusTitle s = new WebCusTitle()
                                    {
                                        Id = (short)dr["ID"],
                                        Name = dr["Name"].ToString(),
                                        Status = (bool)dr["ST"],
                                        Guid = (Guid)dr["Guid"],
                                        ServerStatus = ServerStatusForClient.Successfull
                                    };
                                    lsttilte.Add(s);
                                }
                            }
                            dr.Close();
                            con.Close();
                            return lsttilte;
                        }
                    }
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
                throw;
            }
        }


        /// <summary>
        /// The token is checked before the read, after the read and before sending, and the method
        /// returns quietly if it is cancelled. Errors rethrown by the reader, including
        /// cancellation exceptions, are logged here and not passed to the caller.
        /// </summary>
        public static async Task FetchAndSendAsync(SyncInformation _syncInformation, Buffer buffer, CancellationToken token, string connectionString, bool updateSyncTime)
        {
            using var jaegerMonitor = new JaegerMonitor("FetchAndSendAsync");
            try
            {

                if (token.IsCancellationRequested) return;
                // The stored CustomerTitle time is the lower bound, so only titles changed since
                // that time are sent.
                var lstCusTitle = await list_Server_CustTilteAsync(_syncInformation.CustomerTitle, token, connectionString);
                if (token.IsCancellationRequested) return; ;
                {
                    // A null or empty list skips sending.
                    if (lstCusTitle?.Count > 0)
                    {
                        if (token.IsCancellationRequested) return;
                        // The whole list goes out as one save request labelled partition 1, and
                        // the call waits for the reply with the same token.
                        var resp = await buffer.SendAndWaitForResponse(
                                        WebCusTitle.GenerateSaveRequest(lstCusTitle, 1),
                                        token, 20);
                        // Only a reply without errors is shown on the message display; an error
                        // reply produces no message.
                        if (!resp.HasError)
                        {
                            MessageDisplay.MessageDisplayInstance.SetMessage("FetchAndSend (CusTitle) Partition:" + 1.ToString() + ":Send " + " With Lst.Count=" + lstCusTitle.Count.ToString());
                        }
                    }
                    return;
                }
            }
            catch (ThreadAbortException)
            {
                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


    }
}
