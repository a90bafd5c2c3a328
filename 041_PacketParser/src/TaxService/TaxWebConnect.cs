/*
 * Fetches the next tax connect job from a caller-given API address and posts its result back,
 * reporting every outcome in a result object rather than throwing. GetNextConnectAsync posts a
 * sender id and deserializes the JSON reply into a TaxWebConnect carrying a WebTaxLogin
 * configuration. SetConnectResultAsync sends the login outcome wrapper to the result route. Each
 * call creates and disposes its own client and uses the caller's timeout, one minute by default.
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
    public class TaxWebConnect
    {
        /// <summary>
        /// Returns the deserialized job in value only when the post added no error; baseUrl must
        /// end with a slash because the route is appended directly.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<TaxWebConnect>> GetNextConnectAsync(string senderUniqueId, string baseUrl, CancellationToken token, int timeOutMilliSeconds = 60000)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<TaxWebConnect>();
            try
            {
                var apiUrl = baseUrl + "Tax/GetNextConnect";
                using (var client = CacheableHttpClient.CreateClient())
                {
                    client.Timeout = TimeSpan.FromMilliseconds(timeOutMilliSeconds);
                    var returnedData = await HttpHelpers.PostStreamAsyncByHandleError(senderUniqueId, apiUrl, client, token: token).ConfigureAwait(false);
                    ret.AddReturnedValue(returnedData);
                    if (!ret.HasError)
                    {
                        var responseValue = Json.FromJson<TaxWebConnect>(await returnedData.value.Content.ReadAsStringAsync().ConfigureAwait(false));
                        ret.value = responseValue;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // A client timeout that surfaces as TaskCanceledException is also reported here as
                // a cancelled token.
                ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
            }
            catch (Exception ex)
            {
                // Other exceptions are recorded in the result and logged instead of propagating.
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex);
            }

            return ret;
        }
        public static async Task<ReturnedSaveFuncInfo> SetConnectResultAsync(ReturnedSaveFuncInfoWithValue<TaxLoginEventArgs> sendResult, string baseUrl, CancellationToken token, int timeOutMilliSeconds = 60000)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var apiUrl = baseUrl + "tax/SetConnectResult";
                using (var client = CacheableHttpClient.CreateClient())
                {
                    client.Timeout = TimeSpan.FromMilliseconds(timeOutMilliSeconds);
                    // The whole wrapper, including any error it carries, is posted, so the server
                    // receives failed logins as well as successful ones.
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
        public DateTime Creationdate { get; set; } = DateTime.Now;
        /// <summary>
        /// Defaults give each instance a fresh Guid and its local creation time.
        /// </summary>
        public Guid PacketRefrencedId { get; set; } = Guid.NewGuid();


    }
}
