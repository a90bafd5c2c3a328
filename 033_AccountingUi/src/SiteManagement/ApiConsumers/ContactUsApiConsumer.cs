/*
 * Posts contact-us requests to the web service and times each call with a JaegerMonitor. Both
 * methods return the .value of the PostToApi result. On any exception they log it and return null,
 * so callers must handle a null result as well as the response itself.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.EventArgs.WebApi;
using PacketParser.SiteManagementApiModel;
using System;
using System.Threading.Tasks;

namespace AccountingUi.SiteManagement.ApiConsumers
{
    public  class ContactUsApiConsumer
    {
        /// <summary>
        /// This address is built from HttpHelpers.ApiUrl when the class is first initialized, for
        /// example ApiUrl + "Webservice/ContactUs/GetAll".
        /// </summary>
        private static string Url = HttpHelpers.ApiUrl + @"Webservice/ContactUs/";
        public static async Task<WebResponse<WebPageContainer<WebContactUs>>> GetAllAsync(WebApiBaseEventArgs<ContactUsGetAllModel> model)
        {

            // The using declaration disposes the monitor when the method returns, including after
            // the catch block.
            using var monitor = new JaegerMonitor(nameof(GetAllAsync));
            try
            {
                var url = Url + "GetAll";
                return (await HttpHelpers.PostToApi<WebPageContainer<WebContactUs>, WebApiBaseEventArgs<ContactUsGetAllModel>>(model, url)).value;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                return null;
            }
        }
        public static async Task<WebResponse<bool>> DeleteAsync(WebApiBaseEventArgs<Guid> model)
        {

            using var monitor = new JaegerMonitor(nameof(DeleteAsync));
            try
            {
                var url = Url + "Delete";
                return (await HttpHelpers.PostToApi<bool, WebApiBaseEventArgs<Guid>>(model, url)).value;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                return null;
            }
        }


    }
}
