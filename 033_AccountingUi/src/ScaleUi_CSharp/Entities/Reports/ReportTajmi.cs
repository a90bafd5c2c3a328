/*
 * Plain data row for IReportTajmi holding one product's totals for a scale id: quantity as double
 * and sum as decimal.
 */
using PacketParser.Scale.Entities.Interfaces.Reports;

namespace ScaleUi_CSharp.Entities.Reports
{
    public class ReportTajmi : IReportTajmi
    {
        //Tajmi
        public string PrdCode { get; set; }
        public string PrdName { get; set; }
        public int ScaleId { get; set; }
        public double TotalQt { get; set; }
        public decimal TotalSum { get; set; }
    }
}
