using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// A unit of measure as the tax service knows it; product units are matched to these by Guid
    /// when invoices are sent.
    /// </summary>
    public class WebTaxUnit
    {
        private static string BaseUrl
        {
            get { return HttpHelpers.ApiUrl + "api/Tax/"; }
        }

        public Guid Guid { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }

        #region Async Http

        /// <summary>
        /// The unit list of the tax service. HTTP or parse errors are logged and give an empty list,
        /// as does an answer that reports an error.
        /// </summary>
        public static async Task<List<WebTaxUnit>> GetAllAsync(CancellationToken token = default(CancellationToken), int timeOut = 30000)
        {
            var ret = new List<WebTaxUnit>();
            try
            {
                var items = await HttpHelpers.GetFromApi<ReturnedSaveFuncInfoWithValue<List<WebTaxUnit>>>($"{BaseUrl}UnitList",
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
