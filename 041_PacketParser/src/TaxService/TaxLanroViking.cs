/*
 * Asks a tax web API for the next tracking job and reports its result back, placing every outcome
 * in a result object rather than throwing, with one exception noted below. GetNextTrackingAsync
 * posts a sender id and turns the JSON reply into a TaxLanroViking. SetTrackingResultAsync then
 * posts the outcome of that job to the result route. Both create a fresh client per call, apply
 * the caller's timeout, and record unexpected exceptions both in the result and in the error log.
 * GetTaxClientRquestByFilters instead posts a filter to the shared API address, and unlike the
 * other two it rethrows unexpected exceptions after logging them.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting.TaxService;
using PacketParser.EventArgs.TaxService;
using PacketParser.Filters;
using PacketParser.HttpClients;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.TaxService
{
    public class TaxLanroViking
    {
        /// <summary>
        /// Posts senderUniqueId and deserializes the reply body into a new TaxLanroViking; whenever
        /// an error is recorded, ret.value stays null.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<TaxLanroViking>> GetNextTrackingAsync(string senderUniqueId, string baseUrl, CancellationToken token, int timeOutMilliSeconds = 60000)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<TaxLanroViking>();
            try
            {
                // The route is appended with no separator, so baseUrl must end with a slash for
                // the address to form correctly.
                var apiUrl = baseUrl + "Tax/GetNextTracking";
                using (var client = CacheableHttpClient.CreateClient())
                {
                    // With the default of 60000, a request may run one minute before the client
                    // gives up.
                    client.Timeout = TimeSpan.FromMilliseconds(timeOutMilliSeconds);
                    var returnedData = await HttpHelpers.PostStreamAsyncByHandleError(senderUniqueId, apiUrl, client, token: token).ConfigureAwait(false);
                    ret.AddReturnedValue(returnedData);
                    // The body is parsed only when the post added no error to ret.
                    if (!ret.HasError)
                    {
                        var responseValue = Json.FromJson<TaxLanroViking>(await returnedData.value.Content.ReadAsStringAsync().ConfigureAwait(false));
                        ret.value = responseValue;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation of token lands here, and so does an HttpClient timeout if it
                // surfaces as TaskCanceledException; both are reported as a cancelled token.
                ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
            }
            catch (Exception ex)
            {
                // Any other failure is stored in the result and logged, not thrown to the caller.
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex);
            }

            return ret;
        }
        /// <summary>
        /// Posts the whole result wrapper, error state included, to the SetTrackingResult route;
        /// the returned result only says whether that post succeeded.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SetTrackingResultAsync(ReturnedSaveFuncInfoWithValue<TaxInvoiceTrackingEventArgs> sendResult, string baseUrl, CancellationToken token, int timeOutMilliSeconds = 60000)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var apiUrl = baseUrl + "Tax/SetTrackingResult";
                using (var client = CacheableHttpClient.CreateClient())
                {
                    client.Timeout = TimeSpan.FromMilliseconds(timeOutMilliSeconds);
                    var returnedData = await HttpHelpers.PostStreamAsyncByHandleError(sendResult, apiUrl, client, token: token).ConfigureAwait(false);
                    ret.AddReturnedValue(returnedData);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is recorded here with an empty message and key, unlike in the fetch
                // method.
                ret.AddErrorTokenIsCancelled("", "");
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex);
            }

            return ret;
        }
        /// <summary>
        /// Posts filter to the shared HttpHelpers.ApiUrl rather than a caller-given address, timing
        /// the call with a JaegerMonitor that the using block disposes on every exit path.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<WebTaxClientReportRequest>>> GetTaxClientRquestByFilters(ENSource source, CancellationToken token, TaxClientRequestFilter filter, string depUser = null, string depPass = null)
        {
            using (var monitor = new JaegerMonitor("GetTaxClientRquestByFilters"))
            {
                var ret = new ReturnedSaveFuncInfoWithValue<List<WebTaxClientReportRequest>>();
                try
                {
                    var apiUrl = HttpHelpers.ApiUrl + "Tax/GetTaxClientRquestByFilters";

                    var apiRet = await HttpHelpers.PostToApiAsync<List<WebTaxClientReportRequest>, TaxClientRequestFilter>(filter, apiUrl, token: token).ConfigureAwait(false);
                    // On success only the Data part of the API reply is returned; on failure the
                    // API errors are copied and value stays null.
                    if (!apiRet.HasError)
                        ret.value = apiRet.value.Data;
                    else
                        ret.AddReturnedValue(apiRet);
                }
                catch (OperationCanceledException)
                {
                    ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    WebErrorLog.Instance.StartLog(ex);
                    // Rethrows after recording, so the caller receives the exception and never
                    // sees this ret.
                    throw;
                }
                return ret;
            }
        }


        public WebTaxLogin Config { get; set; }
        public bool Sent { get; set; }
        public InvoiceTrackingEventArgs Tracking { get; set; }
        /// <summary>
        /// Each new instance gets a fresh Guid and its local creation time unless these are set
        /// afterward.
        /// </summary>
        public Guid PacketRefrencedId { get; set; } = Guid.NewGuid();
        public ConnectionData ConnectionData { get; set; }
        public DateTime Creationdate { get; set; } = DateTime.Now;

    }
}
