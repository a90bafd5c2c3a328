/*
 * Copies currency records from the source Decimal table into the accounting store as one transfer
 * step. SaveOnAccountingV5 reads the rows through list_Server_DecimalAsync and LoadData, maps
 * them, and saves them under the given system. It reports progress and the outcome to the shared
 * TransferSqquestAggregator. Its Decimal task is completed on every exit path, and the
 * currency-update step waits on that task before it reads its own rows.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using JallaLio.AssistanceClasses;
using System.Threading.Tasks;
using Serilog;
using EntityCache;
using PacketParser.Settings.Accounting;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;

namespace SolraTix
{

    public class clsDecimal
    {
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EnSystem system, string connectionString, TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                using (new JaegerMonitor())
                {
                    // Unlike the card step, this skip check sits inside the monitor scope; a true
                    // flag means an earlier run succeeded, and the finally block still runs after
                    // this return.
                    if (sett.Decimal) { transferwaiter.Decimal.TaskStatus.TrySetResult(!ret.HasError); transferwaiter.ReturnedResult.AddReturnedValue(ret); return ret; }
                    transferwaiter.AddOtherInformation("شروع عملیات انتقال ارزها");
                    var lst = await list_Server_DecimalAsync(default!, connectionString);
                    var decBusiness = await DecimalMapper.Instance.MapListAsync(contextGuid, lst);


                    // The save result is merged into ret, and any error it carries ends the step
                    // here, with the message passed to the aggregator.
                    ret.AddReturnedValue(await DecimalBusiness.SaveRangeAsync(system, default!, decBusiness));
                    if (ret.HasError) { transferwaiter.AddOtherError("خطا در ذخیره سازی ارزها " + ret.GetErrorMessage()); return ret; }
                    transferwaiter.AddOtherSuccess($"پایان انتقال ارزها با انتقال {decBusiness?.Count ?? 0} ارز");
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex, "");
                Log.Error(ex, "");
                transferwaiter.AddOtherError("خطا در انتقال ارزها " + ex.Message);
            }
            finally
            {
                // A failure leaves the flag false, so the next run retries; completing the task
                // with false still releases the currency-update step, which waits only for
                // completion.
                sett.Decimal = !ret.HasError;
                transferwaiter.Decimal.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }

        /// <summary>
        /// Null means the Decimal table is absent; when reading fails the error is logged and
        /// rethrown.
        /// </summary>
        private static async Task<List<WebDecimal>?> list_Server_DecimalAsync(CancellationToken token, string connectionString)
        {
            try
            {
                var lstTable = await SqlServerTableInformation.GetAllAsync(connectionString, new string[] { "Decimal"});
                if (lstTable == null || !lstTable.Any()) { return null; }
                List<WebDecimal> lst = [];
                // The using blocks dispose the reader, command and connection even when a read or
                // a cast throws.
                using (SqlConnection con = new(connectionString))
                {
                    using (SqlCommand cmd = new("Select * From Decimal", con))
                    {
                        await con.OpenAsync();
                        using SqlDataReader dr = await cmd.ExecuteReaderAsync();
                        while (await dr.ReadAsync())
                        {
                            // Cancellation returns the rows read so far.
                            if (token.IsCancellationRequested) { break; }
                            lst.Add(LoadData(dr));
                        }

                        dr.Close();
                        con.Close();

                        return lst;
                    }
                }
            }
            catch (OperationCanceledException) { throw; }

            catch (ThreadAbortException) { return null; }

            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Maps one row; the casts need matching column types, such as decimal for LastPrice and
        /// smallint for IconIndex, and they throw on DBNull.
        /// </summary>
        private static WebDecimal LoadData(SqlDataReader dr)
        {
            WebDecimal web = new();
            try
            {
                web.Name = dr["Name"].ToString()!;
                web.Country = dr["Country"].ToString()!;
                web.Description = dr["Description"].ToString()!;
                web.Abstract = dr["Abstract"].ToString()!;
                web.LastPrice = (decimal)dr["LastPrice"];
                web.LastUpdate = (DateTime)dr["LastUpdate"];
                web.IconIndex = (short)dr["IconIndex"];
                web.Status = (bool)dr["ST"];
                // The source Guid is kept rather than generated, so the DecimalGuid values read by
                // the currency-update step still match these records.
                web.Guid = (Guid)dr["Guid"];
                web.Modified = DateTime.Now;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return web;
        }
    }
}
