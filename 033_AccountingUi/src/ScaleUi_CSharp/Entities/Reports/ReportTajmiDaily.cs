/*
 * Plain data row for IReportTajmi_Daily holding one product's quantity sum and price sum for a
 * date string.
 */
using PacketParser.Scale.Entities.Interfaces.Reports;

namespace ScaleUi_CSharp.Entities.Reports
{
    public class ReportTajmiDaily : IReportTajmi_Daily
    {
        //TajmiDaily
        public string DateSh { get; set; }
        public string PrdCode { get; set; }
        public string PrdName { get; set; }
        public decimal Price_Sum { get; set; }
        public double Qt_Sum { get; set; }
    }
}
