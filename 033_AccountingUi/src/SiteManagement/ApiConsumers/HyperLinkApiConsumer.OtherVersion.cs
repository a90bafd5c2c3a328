/*
 * Sends hyperlink save, delete and list requests to the site-management web API, each as a POST of
 * the caller's model to an action path under one shared base address. Each method times itself
 * with a disposable monitor and unwraps the value field of the post result. Any exception is
 * logged and turned into a null result, so callers must check for null.
 */
using Accounting.SiteManagement;
using PacketParser;
using PacketParser.Entities;
using PacketParser.EventArgs.WebApi;
using PacketParser.SiteManagementApiModel;
using Serilog;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace AccountingUi.SiteManagement.ApiConsumers
{
    public class HyperLinkApiConsumer
    {
        /// <summary>
        /// Built once from HttpHelpers.ApiUrl; each method appends its action name, so Save posts
        /// to the base address followed by Department/HyperLink/Save.
        /// </summary>
        static string Url = HttpHelpers.ApiUrl + "Department/HyperLink/";
        public static async Task<WebResponse<bool>> SaveAsync(WebApiBaseEventArgs<WebHyperLink> model)
        {
            using JaegerMonitor eryMonitor = new("SaveAsync");
            try
            {
                string uri = Url + "Save";
                var urlencode = new FormUrlEncodedContent(new[] { new KeyValuePair<string, string>("Data", model.Key.ToString(false)) });
                return (await HttpHelpers.PostToApi<bool, WebApiBaseEventArgs<WebHyperLink>>(model, uri)).value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // A null result, not a failed WebResponse, is how callers learn the request threw.
                return null;
            }
        }

        /// <summary>
        /// The model carries only an int, which is posted unchanged as the request body.
        /// </summary>
        public static async Task<WebResponse<bool>> DeleteAsync(WebApiBaseEventArgs<int> model)
        {
            using JaegerMonitor eryMonitor = new("DeleteAsync");
            try
            {
                string uri = Url + "Delete";
                return (await HttpHelpers.PostToApi<bool, WebApiBaseEventArgs<int>>(model, uri)).value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }
        public static async Task<WebResponse<WebPageContainer<WebHyperLink>>> GetAllAsync(WebApiBaseEventArgs<HyperLinkGetAllModel> model)
        {
            using JaegerMonitor eryMonitor = new("GetAllAsync");
            try
            {
                string uri = Url + "GetAll";
                return (await HttpHelpers.PostToApi<WebPageContainer<WebHyperLink>, WebApiBaseEventArgs<HyperLinkGetAllModel>>(model, uri)).value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }
    }
}
