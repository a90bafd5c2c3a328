using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.DepartmentApiModel
{
    /// <summary>
    /// Fetches customers of a department from the central service.
    /// </summary>
    public class CustomerClient
    {
        /// <summary>
        /// The customer whose account (tafsil) has the given Guid, as the department user sees it.
        /// The answer is returned whole: value.Data is the customer, null when there is none.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebResponse<WebCus>>> GetCustomerAsync(Guid tafsilGuid, string depUsername, ENSource source, string depPass, CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor(nameof(GetCustomerAsync));
            var result = new ReturnedSaveFuncInfoWithValue<WebResponse<WebCus>>();
            try
            {
                var res = await HttpHelpers.GetFromApi<WebCus>(HttpHelpers.ApiUrl + "api/Customer/ByTafsil/" + tafsilGuid, depUsername, depPass, source, token).ConfigureAwait(false);
                result.AddReturnedValue(res);
                result.value = res.value;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                result.AddReturnedValue(ex, "");
            }
            return result;
        }
    }
}
