using PacketParser.Entities.Interfaces.Global;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// A wage (fee) rule of a cash desk: fixed price or percent between a minimum and a maximum.
    /// </summary>
    public class WebWage : Serializable<WebWage>, IWage
    {
        public string Name { get; set; }
        public EnWageType Type { get; set; }
        public EnWageCalculationMethod CalculationMethod { get; set; }
        public decimal PriceOrPercent { get; set; }
        public decimal MinTransaction { get; set; }
        public decimal MaxTransaction { get; set; }
        public EnKhazaneMaster MasterType { get; set; }
        public Guid? ServerGuid { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;

        private static string apiUrl => HttpHelpers.ApiUrl + "Wage/";

        /// <summary>
        /// The wage rules the server holds; null on an API error or an exception (logged).
        /// </summary>
        public static async Task<List<WebWage>> GetAllWagesAsync(CancellationToken token = default, int timeOutMiliseconds = 15000)
        {
            try
            {
                var response = await HttpHelpers.GetFromApi<List<WebWage>>(apiUrl + "GetAll", token, timeout: timeOutMiliseconds).ConfigureAwait(false);
                if (response.HasError) return null;
                return response.value.Data;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return null;
        }
    }
}
