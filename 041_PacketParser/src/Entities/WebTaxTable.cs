using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;

namespace PacketParser.Entities
{
    /// <summary>
    /// A bracket of the yearly income-tax table as the web service hands it out; the time-attendance
    /// program stores each one as its TaxTable row.
    /// </summary>
    public class WebTaxTable
    {
        public DateTime StartDateM { get; set; }
        public DateTime EndDateM { get; set; }
        // The two dates as the Persian calendar's text, as the main server reads them (050 ClsLaborLaw).
        public string StartDateSh { get; set; }
        public string EndDateSh { get; set; }
        public short Year { get; set; }
        public decimal FromPrice { get; set; }
        public decimal ToPrice { get; set; }
        public decimal TaxPercentage { get; set; }
        public decimal InitialValue { get; set; }
        public string Description { get; set; } = "";

        /// <summary>The service's current tax table (every bracket of it).</summary>
        public static Task<ReturnedSaveFuncInfoWithValue<WebResponse<List<WebTaxTable>>>> GetFromApi(CancellationToken token)
        {
            return HttpHelpers.GetFromApi<List<WebTaxTable>>(HttpHelpers.ApiUrl + "TaxTable/GetAll", token);
        }
    }
}
