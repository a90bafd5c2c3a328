/*
 * Wraps two web service calls on the department file endpoint. Each call posts the given model to
 * a fixed address built from the base API URL and returns the response's value. On any exception,
 * the call logs it and returns null. A monitor object is created first and disposed when the
 * method ends.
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
    /// The files the site publishes for download, on the web service: the department's files listed, one deleted by
    /// its id. Null where the call failed.
    /// </summary>
    public class FileApiConsumer
    {
        private static string Url = HttpHelpers.ApiUrl + "Department/File/";

        public static async Task<WebResponse<WebPageContainer<WebFileManagement>>> GetAllAsync(WebApiBaseEventArgs<short> model)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // The short carried in the model is posted to the GetAll address. Because any
                // failure returns null, callers must check for null before reading the response.
                return (await HttpHelpers.PostToApi<WebPageContainer<WebFileManagement>, WebApiBaseEventArgs<short>>(model, Url + "GetAll")).value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return null;
            }
        }

        public static async Task<WebResponse<bool>> DeleteAsync(WebApiBaseEventArgs<int> model)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                return (await HttpHelpers.PostToApi<bool, WebApiBaseEventArgs<int>>(model, Url + "Delete")).value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return null;
            }
        }
    }
}
