using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Global;

namespace PacketParser.Global.PushNotification
{
    /// <summary>
    /// Reads from the main server the push notifications of a source modified after a date (the
    /// newest one the client already keeps). A failed call gives its error and an empty list.
    /// </summary>
    public static class WebPushNotificationClient
    {
        private static string BaseUrl => HttpHelpers.ApiUrl + "api/PushNotification/";

        public static async Task<ReturnedSaveFuncInfoWithValue<List<WebPushNotification>>> GetFromApi(DateTime modifiedDate, ENSource source, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<WebPushNotification>> { value = new List<WebPushNotification>() };
            try
            {
                var queryParams = new Dictionary<string, string>
                {
                    { "modifiedDate", modifiedDate.ToString("o") },
                    { "source", ((short)source).ToString() }
                };
                var res = await HttpHelpers.GetFromApi<List<WebPushNotification>>($"{BaseUrl}GetAll", token, queryParams: queryParams).ConfigureAwait(false);
                ret.AddReturnedValue(res, changeValue: false);
                if (!ret.HasError && res.value?.Data != null)
                    ret.value = res.value.Data;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
