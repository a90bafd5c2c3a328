using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.EventArgs.WebApi;
using Serilog;

namespace AccountingUi.SiteManagement.ApiConsumers
{
    /// <summary>
    /// The ordering app's (سفارشگیر) settings on the web service, as the other consumers beside it call theirs: one
    /// setting read by its key, a list of settings saved.
    /// </summary>
    public class SafareshgirSettingApiConsumer
    {
        private static string Url = HttpHelpers.ApiUrl + "Department/SafareshgirSetting/";

        /// <summary>The value stored under the model's key (name names the setting in the log); null where the call failed.</summary>
        public static async Task<WebResponse<string>> Getasync(WebApiBaseEventArgs<string> model, string name)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var response = await HttpHelpers.PostToApi<string, WebApiBaseEventArgs<string>>(model, Url + "Get");
                if (response.HasError)
                    Log.Warning($"{name}: {response.ErrorMessage}");
                return response.value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return null;
            }
        }

        public static async Task<WebResponse<bool>> SaveAsync(WebApiBaseEventArgs<List<WebApplicationSetting>> model)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var response = await HttpHelpers.PostToApi<bool, WebApiBaseEventArgs<List<WebApplicationSetting>>>(model, Url + "Save");
                return response.value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return null;
            }
        }
    }
}
