/*
 * Represents one tax submission record for an order and loads the records for a department from
 * the web API. GetByDepIdAsync sends DepId as a parameter to the getbydepid endpoint under BaseUrl
 * and returns the response data. Display properties derive a status label from Status and a Shamsi
 * date from InsertDate.
 */
using PacketParser.BusinessLayer;
using Serilog;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities.Accounting.TaxService
{
    public class TaxOrder
    {
        /// <summary>
        /// Rebuilt from HttpHelpers.ApiUrl on each read, so a later change to ApiUrl is picked up.
        /// </summary>
        private static string BaseUrl => HttpHelpers.ApiUrl + "taxorder/";
        public string ClientId { get; set; }
        public int OrderId { get; set; }
        public Guid OrderGuid { get; set; }
        public string Message { get; set; }
        public string RefrencedId { get; set; }
        public string UId { get; set; }
        public EnTaxResult Status { get; set; }
        public string StatusDisplay => Status.GetDisplay();
        public string InternaleSerial { get; set; }
        public DateTime InsertDate { get; set; }

        public string InsertDateSh => Calendar.MiladiToShamsi(InsertDate);
        public static async Task<List<TaxOrder>> GetByDepIdAsync(short depId, CancellationToken token = default, int timeOut = 30000)
        {
            // Starts as an empty list, so an error response or an exception returns an empty list
            // rather than null.
            List<TaxOrder> ret = new List<TaxOrder>();
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("DepId", depId.ToString());

            try
            {

                var task = await HttpHelpers.GetFromApi<List<TaxOrder>>(BaseUrl + "getbydepid", 
                    token, 3, param:param, timeOut: timeOut);
                if (!task.HasError)
                {
                    // Data is taken as it is when no error is reported, so a successful response
                    // without data yields null. If value itself is missing, the exception is
                    // logged below and the empty list is returned.
                    ret = task.value.Data;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return ret;
        }
    }
}
