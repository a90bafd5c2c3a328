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
    /// The site's news, articles and popups on the web service, called as the consumers beside it call theirs:
    /// one kind listed, one item deleted by its guid. Null where the call failed.
    /// </summary>
    public class NewsApiConsumer
    {
        private static string Url = HttpHelpers.ApiUrl + "Department/News/";

        public static async Task<WebResponse<WebPageContainer<WebNews>>> GetAllAsync(WebApiBaseEventArgs<NewsGetAllModel> model)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                return (await HttpHelpers.PostToApi<WebPageContainer<WebNews>, WebApiBaseEventArgs<NewsGetAllModel>>(model, Url + "GetAll")).value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return null;
            }
        }

        public static async Task<WebResponse<bool>> DeleteAsync(WebApiBaseEventArgs<Guid> model)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                return (await HttpHelpers.PostToApi<bool, WebApiBaseEventArgs<Guid>>(model, Url + "Delete")).value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return null;
            }
        }
    }
}
