/*
 * Concrete sale-detail report row that adds nothing to BaseScaleReportSalesDet.
 */
using PacketParser.Scale.Entities;

namespace ScaleUi_CSharp.Entities.Reports
{
    public class ReportSaleDet : BaseScaleReportSalesDet
    {
    }
}
