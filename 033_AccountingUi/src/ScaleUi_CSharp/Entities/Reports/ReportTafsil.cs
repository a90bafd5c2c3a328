/*
 * Plain data row for IReportSell_Tafsil: one sale line with its date string, product code and
 * name, scale name, quantity as double, unit price and total as decimal, and a read flag.
 */
using PacketParser.Scale.Entities.Interfaces.Reports;

namespace ScaleUi_CSharp.Entities.Reports
{
    public class ReportTafsil : IReportSell_Tafsil
    {
        //Tafsil
        public string DateSh { get; set; }
        public string PrdCode { get; set; }
        public string PrdName { get; set; }
        public bool ReadSt { get; set; }
        public int SaleId { get; set; }
        public string ScaleName { get; set; }
        public double TotalQt { get; set; }
        public decimal TotalSum { get; set; }
        public decimal UnitPrice { get; set; }
    }
}
