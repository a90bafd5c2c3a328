/*
 * Fetches the currency list from the Tax API's CurrencyList endpoint and holds each entry's
 * country, currency name and codes. GetAllAsync returns the fetched list only when the wrapped
 * response reports no error. Otherwise it returns an empty list, and any exception raised inside
 * its try block is logged rather than passed on.
 */
using PacketParser.BusinessLayer;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities.Accounting.TaxService
{
    public class WebTaxCurrency
    {
        private static string BaseUrl
        {
            get { return HttpHelpers.ApiUrl + "api/Tax/"; }
        }
        public Guid Guid { get; set; }
        public string CountryName { get; set; }
        public string Currency { get; set; }
        public string AlphabeticCode { get; set; }
        public string NumericCode { get; set; }

        #region Async Http

        public static async Task<List<WebTaxCurrency>> GetAllAsync(
            CancellationToken token = default(CancellationToken), int timeOut = 30000)
        {
            var ret = new List<WebTaxCurrency>();
            try
            {
                // The list sits inside two wrappers, read as items.value.Data.value.
                // ConfigureAwait(false) keeps the continuation off the caller's synchronization
                // context.
                var items = await HttpHelpers.GetFromApi<ReturnedSaveFuncInfoWithValue<List<WebTaxCurrency>>>($"{BaseUrl}CurrencyList",
                    token, (short)HttpHelpers.Controllers.Accounting, null, timeOut).ConfigureAwait(false);
                if (!items.HasError)
                    ret = items.value.Data.value;
            }
            catch (Exception ex)
            {
                // A failed call, or a null anywhere along the unwrap path, ends here, and the
                // caller gets the empty list created above.
                WebErrorLog.Instance.StartLog(ex);
            }

            return ret;
        }
        #endregion Async Http

    }
}
