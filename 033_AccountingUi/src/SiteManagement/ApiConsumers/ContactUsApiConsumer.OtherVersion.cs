/*
 * Sends contact-us list and delete requests to the web service. Each method appends an action name
 * to Url, posts the model through HttpHelpers.PostToApi inside a JaegerMonitor scope, and returns
 * the unwrapped value.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.EventArgs.WebApi;
using PacketParser.SiteManagementApiModel;
using Serilog;
using System;
using System.Threading.Tasks;

namespace AccountingUi.SiteManagement.ApiConsumers
{
    public class ContactUsApiConsumer
    {
        private static string Url = $"{HttpHelpers.ApiUrl}" + "Webservice/ContactUs/";

        public static async Task<WebResponse<WebPageContainer<WebContactUs>>> GetAllAsync(WebApiBaseEventArgs<ContactUsGetAllModel> model)
        {
            // Disposed only when the method exits, after the await, so its scope covers the whole
            // request, including failures.
            using var jaeger = new JaegerMonitor();

            try
            {
                string url = Url + "GetAll";
                return (await HttpHelpers.PostToApi<WebPageContainer<WebContactUs>,
                    WebApiBaseEventArgs<ContactUsGetAllModel>>(model, url)).value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");

                // The exception is logged with an empty message and swallowed, so callers get null
                // and must test for it.
                return null;
            }
        }

        public static async Task<WebResponse<bool>> DeleteAsync(WebApiBaseEventArgs<Guid> model)
        {
            using var jaeger = new JaegerMonitor();

            try
            {
                string url = Url + "Delete";
                return (await HttpHelpers.PostToApi<bool, WebApiBaseEventArgs<Guid>>(model, url)).value;

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");

                // Same as GetAllAsync: a failed delete comes back as null, not as false.
                return null;
            }
        }
    }
}
