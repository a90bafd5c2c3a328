/*
 * Wraps three department-API calls for payment gateways: listing them by status, fetching one by
 * its guid, and saving one. Each method keeps a JaegerMonitor open for the length of the call and
 * sends the request through HttpHelpers. It merges the returned states into its own result object.
 * Any exception is logged together with the API base URL and recorded on that result rather than
 * rethrown, so callers inspect the returned object instead of catching.
 */
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel.RequestModel;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.DepartmentApiModel
{
    public class PaymentGatewayClient
    {

        /// <summary>
        /// Expression-bodied, so HttpHelpers.ApiUrl is read again on every access and a later
        /// change to it reaches the next call.
        /// </summary>
        private static string Url => HttpHelpers.ApiUrl;
        public static async Task<ReturnedSaveFuncInfoWithValue<List<WebPaymentGateway>>> GetAllAsync(bool status, string depUser, string depPass,
            ENSource source, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();

            var res = new ReturnedSaveFuncInfoWithValue<List<WebPaymentGateway>>();
            try
            { 
                var ret = await HttpHelpers.GetFromApi<List<WebPaymentGateway>>(Url + $"api/PaymentGatewayGetAllAsync/{status}", depUser, depPass,
                    source, token).ConfigureAwait(false);
                // Merges the call's states into res, passing ReturnedState.Normal as the state to
                // ignore.
                res.AddReturnedValue(ret, ignoreStates: ReturnedState.Normal);
                // Read even when the call reported an error; if ret.value is null this throws, and
                // the catch below turns that into an error entry.
                res.value = ret.value.Data;
            }
            catch (Exception e)
            {
                // The base URL is added to the log so a failure can be tied to the endpoint host
                // in use.
                WebErrorLog.Instance.StartLog(e, "apiUrl:" + HttpHelpers.ApiUrl);
                res.AddReturnedValue(e);
            }
            return res;
        }

        public static async Task<ReturnedSaveFuncInfoWithValue<WebPaymentGateway>> GetAsync(string depUser, string depPass, Guid guid
            , ENSource source, CancellationToken token)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();

            var res = new ReturnedSaveFuncInfoWithValue<WebPaymentGateway>();
            try
            {
                var ret = await HttpHelpers.GetFromApi<WebPaymentGateway>(Url + $"api/PaymentGateway/{guid}", depUser, depPass,
                    source, token).ConfigureAwait(false);
                res.AddReturnedValue(ret, ignoreStates: ReturnedState.Normal);
                res.value = ret.value.Data;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, "apiUrl:" + HttpHelpers.ApiUrl);
                res.AddReturnedValue(e);
            }
            return res;
        }

        public static async Task<ReturnedSaveFuncInfo> SaveAsync(WebPaymentGateway cls, string depUser, string depPass,
             ENSource source,CancellationToken token)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();

            var res = new ReturnedSaveFuncInfo();
            try
            {
                var header = new Dictionary<string, string>();
                // Unlike the two reads, the post result is merged with no ignored states, and the
                // caller's token is not passed on.
                res.AddReturnedValue(await HttpHelpers.PostToApi(cls, Url + $"api/PaymentGatewaySaveAsync", depUser, depPass,
                    source, null
                    , false).ConfigureAwait(false));
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, "apiUrl:" + HttpHelpers.ApiUrl);
                res.AddReturnedValue(e);
            }
            return res;
        }
    }
    
}
