using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities.Accounting.TaxService
{
    /// <summary>
    /// Tax item description record fetched from the tax API, with its exemption, VAT and
    /// special-purpose rates.
    /// </summary>
    public class WebTaxStuff
    {
        private static string apiUrl = $"{HttpHelpers.ApiUrl}api/Tax/";
        public long ID { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// تاریخ شروع معافیت شرح کالا
        /// </summary>
        public string Date { get; set; }
        /// <summary>
        /// آیتم های دارای قوانین و مقررات خاص
        /// </summary>
        public string SpecialOrGeneral { get; set; }
        /// <summary>
        /// مشخص میکنه که کالا مشمول مالیات ارزش افزوده هست یا خیر
        /// </summary>
        public string TaxableOrFree { get; set; }
        /// <summary>
        /// درصد مالیات (چنانچه کالای معاف باشد، معادل صفر لحاظ می گردد)
        /// </summary>
        public float Vat { get; set; }
        /// <summary>
        /// درصد مالیات مصارف خاص
        /// </summary>
        public float VatCustomPurposes { get; set; }
        /// <summary>
        /// توضیحات
        /// </summary>
        public string DescriptionOfID { get; set; }


        /// <summary>
        /// Only the exact text "مشمول" counts as taxable; any other value, including null or a
        /// spelling variant, maps to NotContains.
        /// </summary>
        public EnTaxType TaxType
        {
            get =>
                            TaxableOrFree == "مشمول" ? EnTaxType.Contains : EnTaxType.NotContains;
        }
        /// <summary>
        ///شرح کالا فیلتر شده دریافت میکند<br/>
        /// </summary>
        public static async Task<List<WebTaxStuff>> GetAllFromApiAsync(string name, CancellationToken token)
        {
            // Unlike the other fetchers, this one logs and rethrows, so callers must handle
            // failures themselves.
            try
            {
                // Uses a 15000 ms timeout and 5 retries, and the search name is posted as the
                // request body.
                var res = await HttpHelpers.PostToApiStringAsync<List<WebTaxStuff>>(name, apiUrl + "GetStuffByName", null, null, 15000, 5, token);
                res.throwExceptionIfError();
                // An empty result becomes null, not an empty list, so callers must check for null.
                return res?.value?.Data?.Any() == true ? res?.value?.Data : null; 
            }
            catch (Exception ex)  {

                Log.Error(ex, "");
                throw;
            }
        }
    }
}
