using System;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.EventArgs.WebApi;
using Serilog;

namespace AccountingUi.SiteManagement.ApiConsumers
{
    /// <summary>
    /// The site's fixed pages (about us, contact us) on the web service: a page's text read by its key, a page saved
    /// as a named value (Name = key, Val = text). Null where the call failed.
    /// </summary>
    public class PageApiConsumer
    {
        private static string Url = HttpHelpers.ApiUrl + "Department/Pages/";

        public static async Task<WebResponse<string>> GetAsync(WebApiBaseEventArgs<string> model)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                return (await HttpHelpers.PostToApi<string, WebApiBaseEventArgs<string>>(model, Url + "Get")).value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return null;
            }
        }

        public static async Task<WebResponse<bool>> SaveAsync(WebApiBaseEventArgs<WebApplicationSetting> model)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                return (await HttpHelpers.PostToApi<bool, WebApiBaseEventArgs<WebApplicationSetting>>(model, Url + "Save")).value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return null;
            }
        }
    }
}
