/*
 * Exposes sales and summary reports to SignalR clients by passing each request to static
 * data-access methods on the report entity types, along with the connection string read at
 * construction. Most methods follow one pattern: open a JaegerMonitor scope, call the data layer,
 * and on an exception log it to Serilog and WebErrorLog, then return a result object that carries
 * the message instead of throwing to the client. GetSaleByFilter2 also uses the shared
 * CalmeniaManagerStore to force sale reads and polls until the sale appears. MarkRead broadcasts
 * its change to every connected client.
 */
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Configuration;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities.Interfaces.Reports;
using ScaleDal_CSharp.Classes;
using ScaleDal_CSharp.Classes.Reports;
using ScaleService.Services;
using Serilog;

namespace ScaleService.Hubs
{
    public class ReportsHub : Hub
    {
        /// <summary>
        /// Read once from ConnectionStringOptions.Default and passed to every data-layer call in
        /// this hub.
        /// </summary>
        private readonly string connectionString;
        /// <summary>
        /// Taken from LogCache under the "scale" key and used by every catch block.
        /// </summary>
        private readonly ILogger logger;
        /// <summary>
        /// Injected shared store, used only by GetSaleByFilter2 to trigger sale reads.
        /// </summary>
        private readonly CalmeniaManagerStore managerStore;

        public ReportsHub(ConnectionStringOptions conProvider, LogCache loggerFactory, CalmeniaManagerStore managerStore)
        {
            // The scope is disposed when the constructor returns, so it covers only the field
            // setup.
            using var _ajg = new JaegerMonitor();
            this.connectionString = conProvider.Default;
            this.logger = loggerFactory.Get("scale");
            this.managerStore = managerStore;
        }

        /// <summary>
        /// Ignores message and always returns true, so clients can confirm the hub answers.
        /// </summary>
        public bool PingPong(string message)
        {
            return true;
        }

        /// <summary>
        /// Contains no await, so the query runs synchronously on the invoking thread and the
        /// returned task is already complete.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<ClsSell_Tafsil>>> SalesTafsil(string scaleIds, DateTime date1, DateTime date2, int factoreNo1, int factoreNo2, short readState)
        {
            using var _ajg = new JaegerMonitor();
            try
            {
                return ClsSell_Tafsil.GetAll(scaleIds, date1, date2, factoreNo1, factoreNo2, readState, this.connectionString);
            }
            catch (Exception ex)
            {
                // The log template is empty and the exception object carries the detail; the
                // client receives only ex.Message, tagged with this method's name.
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                var rs = new ReturnedSaveFuncInfoWithValue<List<ClsSell_Tafsil>>();
                rs.AddError(ex.Message, nameof(SalesTafsil));
                return rs;
            }

        }
        /// <summary>
        /// Passes the caller's query text unchanged to the query-taking overload of
        /// ClsScale_Sales.GetAll.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<ClsScale_Sales>>> SalesByQuery(string query)
        {
            using var _ajg = new JaegerMonitor();
            try
            {

                return ClsScale_Sales.GetAll(query, this.connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                var rs = new ReturnedSaveFuncInfoWithValue<List<ClsScale_Sales>>();
                rs.AddError(ex.Message, nameof(SalesByQuery));
                return rs;
            }
        }

        /// <summary>
        /// Same range filter as SalesTafsil, plus registerState, and returns ClsScale_Sales rows.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<ClsScale_Sales>>> SalesByFilter(string scaleIds, DateTime date1, DateTime date2, int factoreNo1, int factoreNo2, short readState, short registerState)
        {
            using var _ajg = new JaegerMonitor();
            try
            {
                return ClsScale_Sales.GetAll(scaleIds, date1, date2, factoreNo1, factoreNo2, readState, registerState, this.connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                var rs = new ReturnedSaveFuncInfoWithValue<List<ClsScale_Sales>>();
                rs.AddError(ex.Message,nameof(SalesByFilter));
                return rs;
            }
        }
        /// <summary>
        /// Looks up one sale by its scale, member, factor number, date text, item count and sum.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ClsScale_Sales>> GetSaleByFilter2(int scaleNumber, int memId, string factorNo, string dateSh, short count, decimal sum)
        {
            using var _ajg = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<ClsScale_Sales>();
            try
            {
                ret.AddReturnedValue(await ClsScale_Sales.LoadDataAsync(scaleNumber, memId, factorNo, dateSh, count, sum, this.connectionString));

                // A load that reports an error but still returns a value triggers the forced read,
                // yet skips the retry loop below.
                if (ret.HasError || ret.value == null)
                {
                    // Asks the manager store to read sales from the scales, so a sale that is not
                    // stored yet can appear on a later retry.
                    managerStore.ForceAll2ReadSale();
                }

                if (ret.value == null)
                {
                    // Up to 10 retries, each after a 100 ms delay, so a sale that never appears
                    // costs about one second plus ten queries, then falls through with a null
                    // value.
                    for (int i = 0; i < 10; i++)
                    {
                        await Task.Delay(100);
                        ret.AddReturnedValue(await ClsScale_Sales.LoadDataAsync(scaleNumber, memId, factorNo, dateSh, count, sum, this.connectionString));
                        if (ret.value != null)
                        {
                            return ret;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                // The exception goes into the same ret, so the client gets one result object
                // either way.
                ret.AddReturnedValue(ex, "", nameof(GetSaleByFilter2));
            }

            return ret;
        }

        /// <summary>
        /// Passes the accounting registration guid, time, customer name and accounting factor
        /// number for the sale to the data layer; errors here carry no method name.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ACC_InsertRegisterInfo(ClsScale_Sales item, Guid accRegisterGuid, DateTime accRegisterTime, string custFullName, int accFactorNo)
        {
            using var _ajg = new JaegerMonitor();
            try
            {
                return ClsScale_Sales.ACC_InsertRegisterInfo(item, accRegisterGuid, accRegisterTime, custFullName, accFactorNo, connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                var rs = new ReturnedSaveFuncInfo();
                rs.AddError(ex.Message);
                return rs;
            }
        }

        public async Task<ReturnedSaveFuncInfo> MarkRead(ClsScale_Sales item)
        {
            using var _ajg = new JaegerMonitor();
            try
            {
                // The cast to IReportSales selects which MarkRead overload is called.
                var res = ClsScale_Sales.MarkRead((IReportSales)item, this.connectionString);
                // Sends to every client, including the caller, whether or not res reports an
                // error. If the send throws, the caller gets an error result even though the mark
                // was already written.
                await Clients.All.SendAsync("OnMarkedAsRead", item.Id);

                return res;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                var rs = new ReturnedSaveFuncInfo();
                rs.AddError(ex.Message);
                return rs;
            }

        }

        /// <summary>
        /// Deletes the sale with this id; any failure comes back as an error result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Delete(int id)
        {
            using var _ajg = new JaegerMonitor();
            try
            {
                return ClsScale_Sales.Delete(id, this.connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                var rs = new ReturnedSaveFuncInfo();
                rs.AddError(ex.Message);
                return rs;
            }
        }

        /// <summary>
        /// Uses the synchronous LoadData by id, unlike the async lookup in GetSaleByFilter2.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ClsScale_Sales>> GetSale(int id)
        {
            using var _ajg = new JaegerMonitor();
            try
            {
                return ClsScale_Sales.LoadData(id, connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                var rs = new ReturnedSaveFuncInfoWithValue<ClsScale_Sales>();
                rs.AddError(ex.Message, nameof(GetSale));
                return rs;
            }
        }


        /// <summary>
        /// Returns the line items of one sale, selected by the sale id together with the scale id.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<ClsScale_SaleDet>>> SaleDets(int sellId, short scaleId)
        {
            using var _ajg = new JaegerMonitor();
            try
            {
                return ClsScale_SaleDet.GetAll(sellId, scaleId, this.connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                var rs = new ReturnedSaveFuncInfoWithValue<List<ClsScale_SaleDet>>();
                rs.AddError(ex.Message, nameof(SaleDets));
                return rs;
            }
        }
        /// <summary>
        /// Daily summary rows for the given scales over the date range.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<ClsTajmi_Daily>>> Tajmi_Daily(string scaleIds, DateTime date1, DateTime date2)
        {
            using var _ajg = new JaegerMonitor();
            try
            {
                return ClsTajmi_Daily.GetAll(scaleIds, date1, date2, this.connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                var rs = new ReturnedSaveFuncInfoWithValue<List<ClsTajmi_Daily>>();
                rs.AddError(ex.Message, nameof(Tajmi_Daily));
                return rs;
            }
        }

        /// <summary>
        /// Summary rows for the given scales, filtered by the date range and the factor number
        /// range.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<ClsTajmi_Report>>> Tajmi_Report(string scaleIds, DateTime date1, DateTime date2, int factoreNo1, int factoreNo2)
        {
            using var _ajg = new JaegerMonitor();
            try
            {
                return ClsTajmi_Report.GetAll(scaleIds, date1, date2, factoreNo1, factoreNo2, this.connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                var rs = new ReturnedSaveFuncInfoWithValue<List<ClsTajmi_Report>>();
                rs.AddError(ex.Message, nameof(Tajmi_Report));
                return rs;
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<ClsScale_Sales>>> LastNFactors(int count, ReadStatus readSt)
        {
            using var _ajg = new JaegerMonitor();
            try
            {
                // The call is awaited inside the try, so exceptions from the async query are also
                // caught below.
                return await ClsScale_Sales.LastNFactorsAsync(count, readSt, this.connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                var rs = new ReturnedSaveFuncInfoWithValue<List<ClsScale_Sales>>();
                rs.AddError(ex.Message, nameof(LastNFactors));
                return rs;
            }

        }
    }
}
