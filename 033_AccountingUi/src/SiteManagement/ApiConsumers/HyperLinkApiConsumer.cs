/*
 * Sends hyperlink save, delete and paged list requests to the department API. Each static method
 * appends an action name to a shared base URL, posts the request model through
 * HttpHelpers.PostToApi inside a JaegerMonitor scope and returns the response's value. Any
 * exception is logged and turned into a null result.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.EventArgs.WebApi;
using PacketParser.SiteManagementApiModel;
using Serilog;

namespace AccountingUi.SiteManagement.ApiConsumers
{
    public class HyperLinkApiConsumer
    {
        /// <summary>
        /// Built once from HttpHelpers.ApiUrl when the type is first used, so each URL here ends in
        /// this segment plus an action name.
        /// </summary>
        private static string Url = HttpHelpers.ApiUrl + "Department/HyperLink/";

        public static async Task<WebResponse<bool>> SaveAsync(WebApiBaseEventArgs<WebHyperLink> model)
        {
            // The using declaration disposes the monitor when the method exits, including after
            // the catch returns null.
            using var monitor = new JaegerMonitor();
            try
            {
                string url = Url + "Save";
                var values = new FormUrlEncodedContent(new[]
                {
                    new System.Collections.Generic.KeyValuePair<string, string>("Data", model.Key.ToString(false))
                });

                // The request is sent as the full model; the result is the value of the helper's
                // response, not the response itself.
                var response = await HttpHelpers.PostToApi<bool, WebApiBaseEventArgs<WebHyperLink>>(model, url);
                return response.value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                // Null, not an error WebResponse, is how callers learn the call failed, so they
                // must check for it.
                return null;
            }
        }

        public static async Task<WebResponse<bool>> DeleteAsync(WebApiBaseEventArgs<int> model)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                string url = Url + "Delete";
                var response = await HttpHelpers.PostToApi<bool, WebApiBaseEventArgs<int>>(model, url);
                return response.value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return null;
            }
        }

        public static async Task<WebResponse<WebPageContainer<WebHyperLink>>>
            GetAllAsync(WebApiBaseEventArgs<HyperLinkGetAllModel> model)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                string url = Url + "GetAll";
                var response =
                    await HttpHelpers.PostToApi<WebPageContainer<WebHyperLink>, WebApiBaseEventArgs<HyperLinkGetAllModel>>(
                        model, url);
                return response.value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                // A null result here may mean a failed call, not an empty page.
                return null;
            }
        }

    }
}
