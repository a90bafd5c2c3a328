/*
 * Fetches the custom-info entries, each a Guid, name and code, from the Tax API's CustomInfo
 * endpoint. Errors never reach the caller: a response flagged HasError and any caught exception
 * both leave GetAllAsync returning an empty list, the latter after logging.
 */
using PacketParser.BusinessLayer;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities.Accounting.TaxService
{
    public class WebTaxCustomInfo
    {
        private static string BaseUrl
        {
            get { return HttpHelpers.ApiUrl + "api/Tax/"; }
        }
        public Guid Guid { get; set; }

        public string Name { get; set; }
        public string Code { get; set; }

        #region Async Http

        public static async Task<List<WebTaxCustomInfo>> GetAllAsync(
            CancellationToken token = default(CancellationToken), int timeOut = 30000)
        {
            var ret = new List<WebTaxCustomInfo>();
            try
            {
                // The payload is unwrapped from items.value.Data.value only when HasError is
                // false. The timeout argument defaults to 30000.
                var items = await HttpHelpers.GetFromApi<ReturnedSaveFuncInfoWithValue<List<WebTaxCustomInfo>>>($"{BaseUrl}CustomInfo",
                    token, (short)HttpHelpers.Controllers.Accounting, null, timeOut).ConfigureAwait(false);
                if (!items.HasError)
                    ret = items.value.Data.value;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            return ret;
        }
        #endregion Async Http
    }
}
