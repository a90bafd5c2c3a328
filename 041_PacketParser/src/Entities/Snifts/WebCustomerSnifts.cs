/*
 * Holds a compact customer record and fetches pages of such records from the ActivationLK API.
 * GetFromApi_By_PaginationAsync sends the page number to GetByPagination as a pagination request
 * and returns the server's list.
 */
using PacketParser.BusinessLayer;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities.Snifts
{
    /// <summary>
    /// فقط قسمت هایی از یک مشتری که برای سمت کاربر استفاده میشوند نگه داشته میشود
    /// و حجم شی برای انتقال پایین نگه داشته میشود
    /// </summary>
    public class WebCustomerSnifts
    {
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Title { get; set; }
        public string Group { get; set; }
        public List<WebTafsilNumbers> TafsilNumberList { get; set; }

        /// <summary>
        /// Built once from HttpHelpers.ApiUrl when the class is first used.
        /// </summary>
        private static string apiUrl = HttpHelpers.ApiUrl + "ActivationLK/";
        public static async Task<List<WebCustomerSnifts>> GetFromApi_By_PaginationAsync(int page, CancellationToken token = default)
        {
            // Starts as null, so unlike WebVersionUsageUsers, any failure yields null rather than
            // an empty list.
            List<WebCustomerSnifts> response = null;
            try
            {
                Dictionary<string, string> args = new()
                {
                    { "page", page.ToString() }
                };
                ReturnedSaveFuncInfoWithValue<WebResponse<List<WebCustomerSnifts>>> result = await HttpHelpers.GetFromApi<List<WebCustomerSnifts>>(apiUrl + "GetByPagination", token, (short)HttpRequestActions.PaginationRequest, args);
                // A null result is checked as well as HasError before Data is read.
                if (result != null && !result.HasError)
                {
                    response = result.value.Data;
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            // Callers must handle null, which comes from an error response or a logged exception.
            return response;
        }
    }
}
