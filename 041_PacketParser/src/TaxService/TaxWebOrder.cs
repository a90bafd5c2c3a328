/*
 * Pulls the next tax order job from the shared API address and posts the invoice result back,
 * returning every outcome inside a result object. GetNextOrderAsync posts a sender id and
 * deserializes the reply into a TaxWebOrder carrying the configuration, the order and its id.
 * SetOrderResultAsync posts the invoice result wrapper and reports only whether that post
 * succeeded. Unlike the connect and tracking counterparts, both methods use HttpHelpers.ApiUrl
 * instead of a caller-supplied address.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs.TaxService;
using PacketParser.HttpClients;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.TaxService
{
    public class TaxWebOrder
    {
        /// <summary>
        /// On error value stays null; the default timeOutMilliSeconds of 60000 gives one minute.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<TaxWebOrder>> GetNextOrderAsync(string senderUniqueId, CancellationToken token, int timeOutMilliSeconds = 60000)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<TaxWebOrder>();
            try
            {
                var apiUrl = HttpHelpers.ApiUrl + "Tax/GetNextOrder";
                using (var client = CacheableHttpClient.CreateClient())
                {
                    client.Timeout = TimeSpan.FromMilliseconds(timeOutMilliSeconds);
                    var returnedData = await HttpHelpers.PostStreamAsyncByHandleError(senderUniqueId, apiUrl, client, token: token).ConfigureAwait(false);
                    ret.AddReturnedValue(returnedData);
                    if (!ret.HasError)
                    {
                        var responseValue = Json.FromJson<TaxWebOrder>(await returnedData.value.Content.ReadAsStringAsync().ConfigureAwait(false));
                        ret.value = responseValue;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // A client timeout surfacing as TaskCanceledException is also reported as a
                // cancelled token.
                ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
            }
            catch (Exception ex)
            {
                // Other exceptions are recorded in the result and logged, never thrown to the
                // caller.
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex);
            }

            return ret;
        }

        public static async Task<ReturnedSaveFuncInfo> SetOrderResultAsync(ReturnedSaveFuncInfoWithValue<TaxInvoiceResultEventArgs> sendResult, CancellationToken token, int timeOutMilliSeconds = 60000)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var apiUrl = HttpHelpers.ApiUrl + "Tax/SetOrderResult";
                using (var client = CacheableHttpClient.CreateClient())
                {
                    client.Timeout = TimeSpan.FromMilliseconds(timeOutMilliSeconds);
                    var returnedData = await HttpHelpers.PostStreamAsyncByHandleError(sendResult, apiUrl, client, token: token).ConfigureAwait(false);
                    ret.AddReturnedValue(returnedData);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is recorded with an empty message and key.
                ret.AddErrorTokenIsCancelled("", "");
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex);
            }

            return ret;
        }

          
        public WebTaxLogin Config { get; set; }
        public WebOrder Order { get; set; }
        public DateTime Creationdate { get; set; } = DateTime.Now;
        public Guid PacketRefrencedId { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Stays 0 unless the reply or a caller sets it.
        /// </summary>
        public int OrderId { get; set; }
    }
}
