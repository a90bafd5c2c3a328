/*
 * Calls the script service at the address held in ApiUrls.ScriptApiUri. GetAllAsync posts a
 * short-typed request to GetAll and returns a page of scripts. ExectueAsync posts an execute model
 * to Execute and returns a boolean response. Each call runs inside a monitor that is disposed on
 * return, and on any exception it logs the exception and returns null.
 */
using System;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.EventArgs.WebApi;
using PacketParser.SiteManagementApiModel;
using Serilog;

namespace AccountingUi.SiteManagement.ApiConsumers
{
    /// <summary>
    /// The site's script service (ApiUrls.ScriptApiUri): the scripts waiting to run here, and the
    /// report of one run. Written from its caller (ClsScripts) after HyperLinkApiConsumer.
    /// </summary>
    public class ScriptApiConsumer
    {
        /// <summary>
        /// The address is read once, when the class is first used. Action names are appended
        /// directly to it, so any separator must already be part of the link.
        /// </summary>
        private static readonly string Url = ApiUrls.ScriptApiUri.Link;

        public static async Task<WebResponse<WebPageContainer<WebScript>>> GetAllAsync(WebApiBaseEventArgs<short> model)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var response = await HttpHelpers.PostToApi<WebPageContainer<WebScript>, WebApiBaseEventArgs<short>>(model, Url + "GetAll");
                return response.value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return null;
            }
        }

        public static async Task<WebResponse<bool>> ExectueAsync(WebApiBaseEventArgs<ScriptExecuteModel> model)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var response = await HttpHelpers.PostToApi<bool, WebApiBaseEventArgs<ScriptExecuteModel>>(model, Url + "Execute");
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
