using EntityCache.Business.Accounting.Cheque;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using Serilog;

namespace SolraTix.ChequeOperation
{
    /// <summary>
    /// The issued-cheque counterpart of clsChequeMOperation: moves every issued-cheque operation of
    /// the version-5 data (read by the ChequeShOperation resource query) into the new system.
    /// </summary>
    public class ClsChequeShOperation
    {
        /// <summary>
        /// Saves the operations one by one, oldest first (date, then Ordinal), stopping at the first
        /// that fails. The finally block always records the outcome in sett and transferwaiter.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> TransferAsync(string contextGuid, EntityCache.TransferSqquestAggregator transferwaiter, TransferSettings sett, Action<PercenteCompletedEventArgs> percentCompleted)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                using (new JaegerMonitor())
                {
                    // Already done in an earlier run: reported as success without reading anything.
                    if (sett.ChequeShOperation)
                        return ret;

                    transferwaiter.AddOtherInformation("شروع انتقال عملیات چک های پرداختی");
                    List<ChequeShOperationVersion5> list = await GetAllAsync(contextGuid, new CancellationToken());
                    if (list == null || !list.Any())
                        return ret;

                    int i = 0;
                    CancellationTokenSource invokeToken = new CancellationTokenSource();
                    foreach (var item in list.OrderBy(q => q.DateM).ThenBy(q => q.Ordinal))
                    {
                        i++;
                        if (item.ChequeGuid == Guid.Empty)
                            throw new ArgumentException("ChequeGuid is Empty");

                        ret.AddReturnedValue(await ChequeShOperationBusiness.SaveRangeAsync(contextGuid, EnSystem.Sepidar, item));
                        if (ret.HasError)
                            return ret;

                        if (percentCompleted != null)
                        {
                            invokeToken?.Cancel();
                            invokeToken = new CancellationTokenSource();
                            percentCompleted(new PercenteCompletedEventArgs(list.Count, i, "", invokeToken.Token));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            finally
            {
                if (ret.HasError)
                    transferwaiter.AddOtherError("خطا در انتقال عملیات چک های پرداختی " + ret.GetErrorMessage());
                else if (!sett.ChequeShOperation)
                    transferwaiter.AddOtherSuccess("پایان انتقال عملیات چک های پرداختی");
                // Only a run without errors sets the flag that makes later runs skip this step.
                sett.ChequeShOperation = !ret.HasError;
                transferwaiter.ChequeShOperation.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }

        /// <summary>
        /// Reads all operation rows with the query stored in the ChequeShOperation resource; a read
        /// error is logged and rethrown to the caller, as for received cheques.
        /// </summary>
        static async Task<List<ChequeShOperationVersion5>> GetAllAsync(string contextGuid, CancellationToken token)
        {
            try
            {
                var lst = new List<ChequeShOperationVersion5>();
                using (SqlConnection con = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand(AccountingDal.Properties.Resources.ChequeShOperation, con))
                {
                    await con.OpenAsync(token);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        while (await dr.ReadAsync(token))
                            lst.Add(LoadData(dr));
                }
                return lst;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Columns holding DBNull leave the property at its default value; states go through their
        /// string form, so any integer column type reads.
        /// </summary>
        static ChequeShOperationVersion5 LoadData(SqlDataReader dr)
        {
            var item = new ChequeShOperationVersion5();
            if (dr["Guid"] != DBNull.Value) item.Guid = (Guid)dr["Guid"];
            if (dr["DateM"] != DBNull.Value) item.DateM = (DateTime)dr["DateM"];
            if (dr["CashierGuid"] != DBNull.Value) item.CashierGuid = (Guid)dr["CashierGuid"];
            if (dr["SanadNO"] != DBNull.Value) item.SanadNo = (int)dr["SanadNO"];
            if (dr["ChequeGuid"] != DBNull.Value) item.ChequeGuid = (Guid)dr["ChequeGuid"];
            if (dr["NewState"] != DBNull.Value) item.NewState = (ENCheckSHStatus)dr["NewState"].ToString().ParseToShort();
            if (dr["OldState"] != DBNull.Value) item.OldState = (ENCheckSHStatus)dr["OldState"].ToString().ParseToShort();
            if (dr["Ordinal"] != DBNull.Value) item.Ordinal = dr["Ordinal"].ToString().ParseToShort();
            return item;
        }
    }
}
