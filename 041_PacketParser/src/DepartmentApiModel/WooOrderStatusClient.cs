/*
 * Reads and saves order-status records through the api/WooOrderStatus endpoints. GetAllAsync packs
 * its optional filters into a request model and posts it to GetAll/. It copies the response data
 * out only when no error was merged. SaveAsync posts a single record to SaveAsync/. Both keep a
 * JaegerMonitor open for the call and, after logging, turn exceptions into entries on the returned
 * object.
 */
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel.RequestModel;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.DepartmentApiModel
{
    public class WooOrderStatusClient
    {
        /// <summary>
        /// Rebuilt from HttpHelpers.ApiUrl on each access.
        /// </summary>
        public static string Url => HttpHelpers.ApiUrl + "api/WooOrderStatus/";

        public static async Task<ReturnedSaveFuncInfoWithValue<List<WebWooOrderStatus>>> GetAllAsync(string depUser,string depPass,
            ENSource source, short? depId, bool? status, WooOrderType? type, string wooStatusName, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfoWithValue<List<WebWooOrderStatus>>();
            try
            {
                // Null filter arguments go into the model unchanged.
                var req = new WooOrderStatusReadRequestModel()
                {
                    DepId = depId,
                    Status = status,
                    type = type,
                    WooStatusName = wooStatusName
                };
                Dictionary<string, string> meta = new Dictionary<string, string> { { "requestmodel", req.ToString(false) } };
                // The caller's token is not forwarded: default token,
                // a 15000 timeout and 5 retries.
                var res = await HttpHelpers.PostToApiAsync<List<WebWooOrderStatus>, WooOrderStatusReadRequestModel>(req, Url + "GetAll/", LoginInfo.CreateLoginInfo(depUser, depPass, source), null, timeout: 15000, retrytime: 5, token: default, detailvalue: true
                     )
                    .ConfigureAwait(false);
                ret.AddReturnedValue(res);
                // On an error ret.value is left at its default, null for this list, so callers
                // should check HasError first.
                if (!ret.HasError)
                {
                    ret.value = res.value.Data;
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                // Only the exception message is kept here, whereas SaveAsync records the exception
                // itself.
                ret.AddError(EnSystem.Web, e.Message);
            }
            return ret;
        }

        /// <summary>
        /// Takes no cancellation token, so a save cannot be cancelled by the caller.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(string depUser, string depPass, ENSource source, WebWooOrderStatus webWooOrderStatus)
        {
            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var res = await HttpHelpers.PostToApi(webWooOrderStatus, Url + $"SaveAsync/", depUser, depPass, source).ConfigureAwait(false);
                ret.AddReturnedValue(res);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }
            return ret;
        }
    }  
}
